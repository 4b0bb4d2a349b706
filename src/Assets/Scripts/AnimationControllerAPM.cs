using System;
using UnityEngine;

/// <summary>
/// Điều khiển animation nâng (Up) và hạ (Down) càng nâng của AMR, mang pallet theo khi nâng.
/// </summary>
public class AnimationControllerAPM : MonoBehaviour
{
    [SerializeField] private float liftHeight = 0.1f; // Độ cao nâng pallet

    /// <summary>
    /// Pallet phát hiện bởi ActionExecutor.CheckPallet.
    /// </summary>
    public Transform pallet;

    /// <summary>
    /// Báo trạng thái animation theo loại action ("pick", "drop"), ví dụ ("pick", "FINISHED").
    /// </summary>
    public event Action<string, string> OnAnimationStateChanged;

    private Animator animator;
    private string playingActionType; // Action có animation đang chạy
    private Transform carriedPallet; // Pallet đang được nâng
    private Vector3 carriedOffset; // Vị trí pallet theo hệ toạ độ của AMR
    private Quaternion carriedRotation; // Góc pallet so với AMR
    private float palletGroundY; // Độ cao pallet khi đặt trên sàn

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Hạ càng nâng (animation D) cho action drop.
    /// </summary>
    public void OnKey1()
    {
        PlayAnimation("drop");
    }

    /// <summary>
    /// Nâng càng (animation U) cho action pick; pallet đã phát hiện được nâng theo AMR.
    /// </summary>
    public void OnKey2()
    {
        if (PlayAnimation("pick") && pallet != null && carriedPallet == null)
        {
            carriedPallet = pallet;
            palletGroundY = pallet.position.y;
            carriedOffset = Quaternion.Inverse(transform.rotation) * (pallet.position - transform.position) + Vector3.up * liftHeight;
            carriedRotation = Quaternion.Inverse(transform.rotation) * pallet.rotation;
            Debug.Log($"Nâng pallet {pallet.name}.");
        }
    }

    /// <summary>
    /// Lấy độ dài clip animation của action ("pick": Up, "drop": Down); 0 nếu không có clip.
    /// </summary>
    /// <param name="actionType">Loại action.</param>
    /// <returns>Độ dài clip (giây).</returns>
    public float GetAnimationDuration(string actionType)
    {
        if (animator?.runtimeAnimatorController == null)
        {
            return 0f;
        }

        foreach (var clip in animator.runtimeAnimatorController.animationClips)
        {
            if (clip.name == GetClipName(actionType))
            {
                return clip.length;
            }
        }
        return 0f;
    }

    private void Update()
    {
        if (carriedPallet != null)
        {
            carriedPallet.position = transform.position + transform.rotation * carriedOffset;
            carriedPallet.rotation = transform.rotation * carriedRotation;
        }

        if (playingActionType == null)
        {
            return;
        }

        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        if (!stateInfo.IsName(GetClipName(playingActionType)) || stateInfo.normalizedTime < 1f)
        {
            return;
        }

        string finishedActionType = playingActionType;
        playingActionType = null;
        if (finishedActionType == "drop" && carriedPallet != null)
        {
            // Đặt pallet xuống tại chỗ AMR đang đứng
            carriedPallet.position = new Vector3(carriedPallet.position.x, palletGroundY, carriedPallet.position.z);
            Debug.Log($"Đã đặt pallet {carriedPallet.name} tại {carriedPallet.position}.");
            carriedPallet = null;
        }
        OnAnimationStateChanged?.Invoke(finishedActionType, "FINISHED");
    }

    private bool PlayAnimation(string actionType)
    {
        if (animator == null)
        {
            Debug.LogError("Không tìm thấy Animator trên AMR.");
            return false;
        }

        animator.Play(GetClipName(actionType), 0, 0f);
        playingActionType = actionType;
        Debug.Log($"Chạy animation {GetClipName(actionType)} cho action {actionType}.");
        return true;
    }

    private static string GetClipName(string actionType)
    {
        return actionType == "pick" ? "Up" : actionType == "drop" ? "Down" : null;
    }
}
