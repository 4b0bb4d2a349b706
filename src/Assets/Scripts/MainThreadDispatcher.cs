using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Thành phần Unity chạy hàng đợi hành động trên luồng chính mỗi frame.
/// </summary>
public class MainThreadDispatcher : MonoBehaviour
{
    /// <summary>
    /// Cập nhật mỗi frame, xử lý hàng đợi hành động chính từ MQTT.
    /// </summary>
    void Update()
    {
        UnityMainThreadDispatcher.Update();
    }
}
