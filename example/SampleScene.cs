using UnityEngine;

/// <summary>
/// Dựng scene mà AMR cần, như scene Unity của dự án: robot với Animator, AnimationControllerAPM và AMR;
/// MainThreadDispatcher; hai pallet tại chỗ lấy hàng đầu tiên của các order mẫu. VDA (x, y) là Unity (x, z).
/// </summary>
public static class SampleScene
{
    /// <summary>
    /// Tạo các GameObject của scene và gán các trường serialized của AMR từ JSON cài đặt.
    /// </summary>
    /// <param name="settingsJson">JSON cài đặt cho các trường của AMR (mqttBroker, mqttPort, agvId, ...).</param>
    /// <returns>GameObject của robot.</returns>
    public static GameObject Build(string settingsJson)
    {
        GameObject robot = new GameObject("APM");
        robot.transform.position = new Vector3(23.120894f, 0f, 19.320499f); // Node n0 của order mẫu
        Animator animator = robot.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController
        {
            animationClips = new[]
            {
                new AnimationClip { name = "Up", length = 2f },
                new AnimationClip { name = "Down", length = 2f }
            }
        };
        robot.AddComponent<AnimationControllerAPM>();
        AMR amr = robot.AddComponent<AMR>();
        JsonUtility.FromJsonOverwrite(settingsJson, amr);

        new GameObject("MainThreadDispatcher").AddComponent<MainThreadDispatcher>();

        AddPallet(new Vector3(23.313156f, 0f, 22.211341f));
        AddPallet(new Vector3(35.631915f, 0f, 24.798597f));
        return robot;
    }

    private static void AddPallet(Vector3 position)
    {
        GameObject pallet = new GameObject("Pallet");
        pallet.transform.position = position;
        pallet.AddComponent<BoxCollider>().size = new Vector3(1.2f, 0.15f, 1.0f);
    }
}
