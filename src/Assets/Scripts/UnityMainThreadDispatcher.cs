using System;
using System.Collections.Concurrent;

/// <summary>
/// Hàng đợi các hành động cần chạy trên luồng chính của Unity, có thể thêm vào từ bất kỳ luồng nào.
/// </summary>
public static class UnityMainThreadDispatcher
{
    private static readonly ConcurrentQueue<Action> actionQueue = new ConcurrentQueue<Action>();

    /// <summary>
    /// Thêm hành động vào hàng đợi để chạy trên luồng chính.
    /// </summary>
    /// <param name="action">Hành động cần chạy.</param>
    public static void Enqueue(Action action)
    {
        actionQueue.Enqueue(action);
    }

    /// <summary>
    /// Chạy các hành động đang chờ, gọi mỗi frame từ MainThreadDispatcher.
    /// </summary>
    public static void Update()
    {
        while (actionQueue.TryDequeue(out Action action))
        {
            action();
        }
    }
}
