/*
 * Runs the actions attached to route nodes and edges for a robot object in a Unity scene, and
 * reports each action's progress through ActionStateSender. ExecuteNodeActions and
 * ExecuteEdgeAction are coroutines that the owning MonoBehaviour drives. They call helper
 * coroutines for rotating, backing up, moving onto a pallet and waiting for pick/drop animations,
 * and they use parameter parsers and a sphere-overlap pallet probe. All of these share the
 * volatile isCancelled flag: any loop that sees it set stops at its next frame, and new actions
 * are refused until ResetCancellation clears it. A failed HARD checkPallet on a node, or a failed
 * HARD edge action, sets the flag itself.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds no Unity lifecycle of its own; every coroutine is started on the MonoBehaviour passed in,
/// so the work stops if that component is disabled or destroyed.
/// </summary>
public class ActionExecutor
{
    /// <summary>
    /// Host whose StartCoroutine runs the nested coroutines; yielding the returned Coroutine makes
    /// the caller wait until it completes.
    /// </summary>
    private readonly MonoBehaviour monoBehaviour;
    private readonly AnimationControllerAPM animationController;
    private readonly ActionStateSender actionStateSender;
    private readonly Transform transform;
    /// <summary>
    /// Volatile so that a CancelActions call is seen by the per-frame loop checks without stale
    /// reads; it is shared by every coroutine in the class.
    /// </summary>
    private volatile bool isCancelled;
    /// <summary>
    /// Units per second for MoveBackward and the default speed for startInPallet when no positive
    /// "speed" parameter is given.
    /// </summary>
    private readonly float moveSpeed;
    /// <summary>
    /// Degrees per second, so a 90° turn takes 90 / 180 = 0.5 s in RotateRobot.
    /// </summary>
    private readonly float rotationSpeed = 180f;
    /// <summary>
    /// Default sphere radius and probe distance for CheckPallet; a checkPallet action can override
    /// both through its "radius" and "distance" parameters, but not the layer mask.
    /// </summary>
    private readonly float checkPalletRadius;
    private readonly float checkPalletMaxDistance;
    private readonly LayerMask checkPalletTargetMask;
    private readonly bool isDebuggingPalletCheck;

    /// <summary>
    /// Only stores its dependencies; it subscribes a logging handler to the animation controller
    /// and logs an error if the controller is null, but construction still succeeds.
    /// </summary>
    public ActionExecutor(MonoBehaviour monoBehaviour, AnimationControllerAPM animationController,
        ActionStateSender actionStateSender, Transform transform, float moveSpeed, float checkPalletRadius,
        float checkPalletMaxDistance, LayerMask checkPalletTargetMask, bool isDebuggingPalletCheck)
    {
        this.monoBehaviour = monoBehaviour;
        this.animationController = animationController;
        this.actionStateSender = actionStateSender;
        this.transform = transform;
        this.moveSpeed = moveSpeed;
        this.checkPalletRadius = checkPalletRadius;
        this.checkPalletMaxDistance = checkPalletMaxDistance;
        this.checkPalletTargetMask = checkPalletTargetMask;
        this.isDebuggingPalletCheck = isDebuggingPalletCheck;
        this.isCancelled = false;

        // Subscribe to animation state change event
        if (animationController != null)
        {
            // This handler only logs transitions; the completion detection used for pick/drop
            // lives in WaitForAnimation.
            animationController.OnAnimationStateChanged += OnAnimationStateChanged;
        }
        else
        {
            Debug.LogError("AnimationControllerAPM is null in ActionExecutor constructor!");
        }
    }

    /// <summary>
    /// Only raises the flag; loops in the running coroutines notice it on their next frame, and
    /// later calls to ExecuteNodeActions, ExecuteEdgeAction or MoveToPalletPosition exit at their
    /// first check.
    /// </summary>
    public void CancelActions()
    {
        isCancelled = true;
        Debug.Log("Đã hủy thực thi actions.");
    }

    /// <summary>
    /// Must be called before new work after any cancellation, including the automatic ones set by
    /// HARD failures, or every execution entry point keeps exiting at once.
    /// </summary>
    public void ResetCancellation()
    {
        isCancelled = false;
    }

    /// <summary>
    /// Runs a node's actions strictly in array order, reporting WAITING before each action and its
    /// final status after. ExecuteAction does the checks and fire-and-forget motions. For a
    /// successful HARD action, this method then runs the blocking motion and only afterwards
    /// reports the final status. A HARD action that does not end FINISHED stops the rest of the
    /// node.
    /// </summary>
    public IEnumerator ExecuteNodeActions(Node node)
    {
        // A null node, null action array or empty array finishes immediately without sending any
        // state.
        if (node == null || node.Actions == null || node.Actions.Length == 0)
        {
            yield break;
        }

        foreach (var action in node.Actions)
        {
            // Checked per action, so a cancel raised during one action lets it finish its current
            // step but skips all later ones.
            if (isCancelled)
            {
                Debug.Log($"Hủy thực thi actions tại node {node.NodeDescription} do isCancelled=true.");
                yield break;
            }

            // Gửi trạng thái WAITING
            yield return actionStateSender.SendActionStateAsync(action, node.NodeId, "NODE", "WAITING",
                "Action is waiting to start");

            // Thực thi hành động và lấy kết quả
            ExecutionResult execResult = null;
            // The result comes back through the callback, and because the Coroutine is yielded,
            // this also waits for any cancel order that ExecuteAction sends after invoking the
            // callback.
            yield return monoBehaviour.StartCoroutine(ExecuteAction(action, node, result => execResult = result));

            // A null result, where the callback never ran, is treated as FAILED with "Unknown
            // error".
            bool isActionSuccessful = execResult != null && execResult.IsActionSuccessful;
            string actionStatus = execResult?.ActionStatus ?? "FAILED";
            string resultDescription = execResult?.ResultDescription ?? "Unknown error";

            // Gửi trạng thái cuối cùng sau khi animation hoàn tất; hành động HARD thành công gửi sau khi thực thi bên dưới
            if (!(isActionSuccessful && action.BlockingType == "HARD"))
            {
                // Non-HARD and failed actions are reported here; successful HARD actions skip this
                // so their final status goes out only after the blocking motion below.
                yield return actionStateSender.SendActionStateAsync(action, node.NodeId, "NODE", actionStatus,
                    resultDescription);
            }

            // Nếu hành động có blockingType='HARD' và không FINISHED, dừng node
            if (action.BlockingType == "HARD" && actionStatus != "FINISHED")
            {
                // Reached only for HARD failures, whose status was already sent above.
                Debug.LogError(
                    $"Action {action.ActionId} tại node {node.NodeDescription} có blockingType HARD nhưng không hoàn tất (status: {actionStatus}). Bỏ qua các hành động tiếp theo trong node này.");
                // A missing pallet also sets isCancelled, so later edge actions and movements are
                // refused until ResetCancellation; other HARD failures only end this node.
                if (action.ActionType == "checkPallet")
                {
                    isCancelled = true;
                    yield break;
                }
                else
                {
                    yield break;
                }
            }

            // Thực thi hành động chính (nếu có)
            if (isActionSuccessful && action.BlockingType == "HARD")
            {
                // ExecuteAction starts rotation and moveBackward only for non-HARD actions, so
                // HARD ones are started and awaited here; a zero angle or non-positive distance
                // downgrades the status to FAILED.
                if (action.ActionType == "rotation")
                {
                    float angle = GetRotationAngle(action);
                    if (angle != 0)
                    {
                        yield return monoBehaviour.StartCoroutine(RotateRobot(angle));
                    }
                    else
                    {
                        isActionSuccessful = false;
                        actionStatus = "FAILED";
                        resultDescription = "Invalid rotation angle";
                    }
                }
                else if (action.ActionType == "moveBackward")
                {
                    float distance = GetBackwardDistance(action);
                    if (distance > 0)
                    {
                        yield return monoBehaviour.StartCoroutine(MoveBackward(distance));
                    }
                    else
                    {
                        isActionSuccessful = false;
                        actionStatus = "FAILED";
                        resultDescription = "Invalid or non-positive backward distance";
                    }
                }
                else if (action.ActionType == "startInPallet")
                {
                    if (ParseStartInPalletParams(action, out float x, out float y, out float theta, out float speed))
                    {
                        yield return monoBehaviour.StartCoroutine(MoveToPalletPosition(x, y, theta, speed));
                    }
                    else
                    {
                        isActionSuccessful = false;
                        actionStatus = "FAILED";
                        resultDescription = "Invalid or missing parameters for startInPallet";
                    }
                }

                // Gửi trạng thái cuối cùng sau khi hành động HARD thực thi xong
                yield return actionStateSender.SendActionStateAsync(action, node.NodeId, "NODE", actionStatus,
                    resultDescription);
            }

            // Ngừng xử lý nếu hành động HARD không FINISHED
            if (action.BlockingType == "HARD" && actionStatus != "FINISHED")
            {
                // Catches statuses downgraded inside the HARD block above after their final state
                // was sent, so the remaining node actions are skipped.
                Debug.LogError(
                    $"Action {action.ActionType} (ActionId: {action.ActionId}) failed with status {actionStatus}. Stopping further actions in node {node.NodeDescription}.");
                yield break;
            }
            else
            {
                Debug.Log(
                    $"Action {action.ActionType} (ActionId: {action.ActionId}) completed with status {actionStatus}. Proceeding to next action.");
            }
        }
    }

    /// <summary>
    /// Runs one action attached to an edge: it sends WAITING and then RUNNING, performs the action,
    /// and sends the final status. Unlike node actions, a HARD failure here does not stop a loop;
    /// it sets isCancelled, so every later action and movement is refused.
    /// </summary>
    public IEnumerator ExecuteEdgeAction(Edge edge, ActionData action)
    {
        // A refused action sends no state at all.
        if (isCancelled)
        {
            Debug.Log($"Hủy thực thi action {action.ActionType} tại edge {edge.EdgeDescription} do isCancelled=true.");
            yield break;
        }

        // Gửi trạng thái WAITING
        yield return actionStateSender.SendActionStateAsync(action, edge.EdgeId, "EDGE", "WAITING",
            "Action is waiting to start");

        // Gửi trạng thái RUNNING
        yield return actionStateSender.SendActionStateAsync(action, edge.EdgeId, "EDGE", "RUNNING",
            "Action is running");

        // Starts as FINISHED and is only downgraded, so "backwardNavigation" does nothing and
        // still reports FINISHED.
        string actionStatus = "FINISHED";
        string resultDescription = "Action executed successfully";
        // The parsed pallet coordinates are kept outside the try block because a yield cannot
        // appear inside a try that has a catch clause.
        bool needToYieldMovement = false;
        float x = 0f, y = 0f, theta = 0f, speed = moveSpeed;

        try
        {
            switch (action.ActionType)
            {
                // pick triggers OnKey2 and drop triggers OnKey1 on the animation controller; the
                // animation is awaited further below.
                case "pick":
                case "drop":
                    if (animationController != null)
                    {
                        if (action.ActionType == "pick")
                            animationController.OnKey2();
                        else
                            animationController.OnKey1();
                    }
                    else
                    {
                        actionStatus = "FAILED";
                        resultDescription = "AnimationControllerAPM not found";
                    }

                    break;
                case "startInPallet":
                    if (!ParseStartInPalletParams(action, out x, out y, out theta, out speed))
                    {
                        actionStatus = "FAILED";
                        resultDescription = "Invalid or missing parameters for startInPallet";
                    }
                    else
                    {
                        needToYieldMovement = true;
                    }

                    break;
                case "backwardNavigation":
                    break;
                // Any other type, including rotation, moveBackward and checkPallet, is reported as
                // unsupported on an edge.
                default:
                    actionStatus = "FAILED";
                    resultDescription = $"Unsupported ActionType: {action.ActionType}";
                    break;
            }
        }
        catch (Exception ex)
        {
            // Exceptions from the parsers or the animation trigger become a FAILED report instead
            // of ending the coroutine.
            actionStatus = "FAILED";
            resultDescription = $"Action failed: {ex.Message}";
        }

        // Thêm bước khóa rotation và di chuyển đến vị trí pallet nếu action là startInPallet
        if (needToYieldMovement && actionStatus == "FINISHED")
        {
            // Runs only when X, Y and Theta all parsed.
            yield return monoBehaviour.StartCoroutine(MoveToPalletPosition(x, y, theta, speed));
        }

        // Chờ hoàn tất animation pick/drop trước khi báo FINISHED
        if ((action.ActionType == "pick" || action.ActionType == "drop") && actionStatus == "FINISHED")
        {
            // The timeout is the clip duration plus one second of slack; for example, a 2 s clip
            // allows 3 s before the action is marked FAILED.
            bool animationSuccess = false;
            yield return monoBehaviour.StartCoroutine(WaitForAnimation(action.ActionType,
                animationController.GetAnimationDuration(action.ActionType) + 1f, success => animationSuccess = success));
            if (!animationSuccess)
            {
                actionStatus = "FAILED";
                resultDescription = "Animation did not complete within timeout or was cancelled";
            }
        }

        // Gửi trạng thái cuối cùng
        yield return actionStateSender.SendActionStateAsync(action, edge.EdgeId, "EDGE", actionStatus,
            resultDescription);

        // Nếu hành động HARD không FINISHED, hủy các hành động tiếp theo
        if (action.BlockingType == "HARD" && actionStatus != "FINISHED")
        {
            // Cancellation is raised only after the failure status has been sent.
            isCancelled = true;
        }
    }

    /// <summary>
    /// Waits until a pick/drop animation finishes, it times out, or a cancel arrives, and then
    /// reports success through onComplete. Success means the animation finished and no cancel was
    /// raised.
    /// </summary>
    private IEnumerator WaitForAnimation(string actionType, float timeout, Action<bool> onComplete)
    {
        bool animationCompleted = false;
        float elapsedTime = 0f;

        // Subscribe to animation state change event
        Action<string, string> animationCallback = (type, state) =>
        {
            // Completion by event requires both the matching action type and the exact state
            // string "FINISHED".
            if (type == actionType && state == "FINISHED")
            {
                animationCompleted = true;
                Debug.Log($"Animation {actionType} hoàn tất qua callback.");
            }
        };

        // Subscribe to event
        animationController.OnAnimationStateChanged += animationCallback;

        // Polling as fallback
        Animator animator = animationController?.GetComponent<Animator>();
        // The poll watches the "Up" state for pick and the "Down" state for drop on Animator layer
        // 0.
        string currentAnimationName = actionType == "pick" ? "Up" : "Down";

        // Checked once per frame; elapsedTime accumulates Time.deltaTime, so the timeout is in
        // seconds of scaled game time.
        while (!animationCompleted && elapsedTime < timeout && !isCancelled)
        {
            if (animator != null)
            {
                AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
                // normalizedTime reaching 1 means one full play of the state; it grows beyond 1
                // while a looping state keeps playing, so that case also counts as done.
                if (stateInfo.IsName(currentAnimationName) && stateInfo.normalizedTime >= 1f)
                {
                    animationCompleted = true;
                    Debug.Log($"Animation {actionType} hoàn tất qua polling.");
                }
            }

            // Incremented before yielding, so the loop always spends at least one frame when not
            // already complete.
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Unsubscribe from event
        animationController.OnAnimationStateChanged -= animationCallback;

        // A cancel that arrives after completion still makes the result false.
        bool success = animationCompleted && !isCancelled;
        onComplete?.Invoke(success);

        if (!success)
        {
            Debug.LogWarning(
                $"Animation {actionType} không hoàn tất: completed={animationCompleted}, cancelled={isCancelled}, timeout={timeout}s");
        }
    }

    /// <summary>
    /// Checks and starts one node action and hands back an ExecutionResult through the callback.
    /// Motions of non-HARD rotation and moveBackward actions are started without waiting, so they
    /// report FINISHED while the robot is still moving; HARD ones are only validated here and run
    /// by ExecuteNodeActions. pick/drop and startInPallet are awaited before the callback.
    /// </summary>
    private IEnumerator ExecuteAction(ActionData action, Node node, Action<ExecutionResult> callback)
    {
        // Optimistic default; each failing branch sets all three fields together so they stay
        // consistent.
        ExecutionResult result = new ExecutionResult
        {
            IsActionSuccessful = true,
            ActionStatus = "FINISHED",
            ResultDescription = "Action executed successfully"
        };

        // These flags defer the awaited work until after the try/catch, because a yield is not
        // allowed inside a try block that has a catch clause.
        bool needToYieldCancelOrder = false;
        bool needToYieldMovement = false;
        bool shouldExecuteAnimation = false;
        float x = 0f, y = 0f, theta = 0f, speed = moveSpeed;

        try
        {
            switch (action.ActionType)
            {
                case "pick":
                case "drop":
                    if (animationController != null)
                    {
                        if (action.ActionType == "pick")
                            animationController.OnKey2();
                        else
                            animationController.OnKey1();
                        // Set only when the trigger was issued, so the wait below never runs
                        // against a null controller.
                        shouldExecuteAnimation = true;
                    }
                    else
                    {
                        result.IsActionSuccessful = false;
                        result.ActionStatus = "FAILED";
                        result.ResultDescription = "AnimationControllerAPM not found";
                    }

                    break;
                // A return of 0 from GetRotationAngle marks a missing or unparseable parameter, so
                // an explicit 0 angle also fails.
                case "rotation":
                    float angle = GetRotationAngle(action);
                    if (angle != 0)
                    {
                        // Fire-and-forget: the coroutine is not yielded and the result stays
                        // FINISHED at once.
                        if (action.BlockingType != "HARD")
                        {
                            monoBehaviour.StartCoroutine(RotateRobot(angle));
                        }
                    }
                    else
                    {
                        result.IsActionSuccessful = false;
                        result.ActionStatus = "FAILED";
                        result.ResultDescription = "Invalid or missing rotation angle in parameters";
                    }

                    break;
                case "moveBackward":
                    float distance = GetBackwardDistance(action);
                    if (distance > 0)
                    {
                        if (action.BlockingType != "HARD")
                        {
                            monoBehaviour.StartCoroutine(MoveBackward(distance));
                        }
                    }
                    else
                    {
                        result.IsActionSuccessful = false;
                        result.ActionStatus = "FAILED";
                        result.ResultDescription = "Invalid or non-positive backward distance in parameters";
                    }

                    break;
                // A successful probe also stores the found pallet on the animation controller, and
                // a failed one clears it.
                case "checkPallet":
                    if (CheckPallet(action))
                    {
                        result.ActionStatus = "FINISHED";
                        result.ResultDescription = "Pallet detected successfully";
                    }
                    else
                    {
                        result.IsActionSuccessful = false;
                        result.ActionStatus = "FAILED";
                        result.ResultDescription = "Không có pallet";
                        // The cancel order is sent after the callback; the caller still waits for
                        // it because it yields this whole coroutine.
                        needToYieldCancelOrder = true;
                    }

                    break;
                case "startInPallet":
                    if (!ParseStartInPalletParams(action, out x, out y, out theta, out speed))
                    {
                        result.IsActionSuccessful = false;
                        result.ActionStatus = "FAILED";
                        result.ResultDescription = "Invalid or missing parameters for startInPallet";
                    }
                    else
                    {
                        needToYieldMovement = true;
                    }

                    break;
                default:
                    result.IsActionSuccessful = false;
                    result.ActionStatus = "FAILED";
                    result.ResultDescription = $"Unsupported ActionType: {action.ActionType}";
                    break;
            }
        }
        catch (Exception ex)
        {
            result.IsActionSuccessful = false;
            result.ActionStatus = "FAILED";
            result.ResultDescription = $"Action failed: {ex.Message}";
            Debug.LogError($"Lỗi khi thực thi action {action.ActionType} tại node {node.NodeDescription}: {ex.Message}");
        }

        // Chờ hoàn tất animation
        if (shouldExecuteAnimation && result.ActionStatus == "FINISHED")
        {
            // A zero or negative clip duration fails the action up front instead of waiting on a
            // zero-length timeout.
            float timeout = animationController.GetAnimationDuration(action.ActionType);
            if (timeout <= 0)
            {
                result.IsActionSuccessful = false;
                result.ActionStatus = "FAILED";
                result.ResultDescription = "Invalid animation duration";
                Debug.LogError(
                    $"Invalid animation duration for {action.ActionType}. Check AnimationControllerAPM clip names.");
            }
            else
            {
                bool animationSuccess = false;
                // Allows one extra second beyond the clip length, as in ExecuteEdgeAction.
                yield return monoBehaviour.StartCoroutine(WaitForAnimation(action.ActionType, timeout + 1f,
                    success => animationSuccess = success));

                if (!animationSuccess)
                {
                    result.IsActionSuccessful = false;
                    result.ActionStatus = "FAILED";
                    result.ResultDescription = "Animation did not complete within timeout or was cancelled";
                }
            }
        }

        // Thêm bước khóa rotation và di chuyển đến vị trí pallet nếu action là startInPallet
        if (needToYieldMovement && result.ActionStatus == "FINISHED")
        {
            // Runs after the animation step; for startInPallet only this step applies.
            yield return monoBehaviour.StartCoroutine(MoveToPalletPosition(x, y, theta, speed));
        }

        // Trả về kết quả
        callback?.Invoke(result);

        // Gửi CancelOrder nếu cần
        if (needToYieldCancelOrder)
        {
            // Sent only for a failed checkPallet, after the result has already been delivered.
            yield return actionStateSender.SendCancelOrder(node, action);
        }
    }

    /// <summary>
    /// Reads the keys "X", "Y", "Theta" and optional "speed" (case-sensitive) from the action
    /// parameters and returns true only if all three required keys parsed. A value that fails to
    /// parse counts as missing. With duplicate keys, the last one that parses wins. speed falls
    /// back to moveSpeed unless a positive value is given; for example, "speed" = "0" keeps the
    /// default.
    /// </summary>
    private bool ParseStartInPalletParams(ActionData action, out float x, out float y, out float theta, out float speed)
    {
        x = 0f;
        y = 0f;
        theta = 0f;
        speed = moveSpeed;
        // The out values are already assigned above, so callers get defaults even on this early
        // false.
        if (action.Parameters == null || action.Parameters.Length == 0)
        {
            Debug.LogWarning($"Action parameters are null or empty for startInPallet action (ActionId: {action.ActionId}).");
            return false;
        }
        bool xFound = false, yFound = false, thetaFound = false;
        foreach (var param in action.Parameters)
        {
            // Values go through ToString and then float.TryParse without a culture argument, so
            // the current culture's decimal separator applies.
            if (param.Key == "X" && float.TryParse(param.Value.ToString(), out float pX))
            {
                x = pX;
                xFound = true;
            }
            else if (param.Key == "Y" && float.TryParse(param.Value.ToString(), out float pY))
            {
                y = pY;
                yFound = true;
            }
            else if (param.Key == "Theta" && float.TryParse(param.Value.ToString(), out float pTheta))
            {
                theta = pTheta;
                thetaFound = true;
            }
            else if (param.Key == "speed" && float.TryParse(param.Value.ToString(), out float pSpeed) && pSpeed > 0)
            {
                speed = pSpeed;
                Debug.Log($"Sử dụng tốc độ từ actionParameters: {speed} m/s");
            }
        }
        // All three flags must be true; speed is never required.
        if (!xFound || !yFound || !thetaFound)
        {
            Debug.LogWarning($"Missing parameters for startInPallet action (ActionId: {action.ActionId}). Required: X, Y, Theta. Found: X={xFound}, Y={yFound}, Theta={thetaFound}");
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Moves the robot in a straight line, at constant speed, to scene coordinates built from (x,
    /// y), keeping its current height. It probes for a pallet first, and a missed probe only logs a
    /// warning. The position is snapped to the exact target at the end unless the move was
    /// cancelled.
    /// </summary>
    private IEnumerator MoveToPalletPosition(float x, float y, float theta, float speed)
    {
        if (isCancelled)
        {
            Debug.Log("Hủy di chuyển đến vị trí pallet do isCancelled=true.");
            yield break;
        }

        // With a null action the probe uses the configured defaults; the probe also updates the
        // controller's pallet reference either way.
        bool palletDetected = CheckPallet(null);
        if (!palletDetected)
        {
            Debug.LogWarning("Không phát hiện pallet trước khi thực hiện startInPallet, nhưng vẫn tiếp tục di chuyển.");
        }

        // The plan's Y coordinate maps to Unity's Z axis, and the robot's current height is kept;
        // for example, (x=4, y=2) from height 0.5 targets (4, 0.5, 2).
        Vector3 targetPosition = new Vector3(x, transform.position.y, y);
        float distance = Vector3.Distance(transform.position, targetPosition);

        // Moves of one centimetre or less are skipped, which also avoids dividing by a near-zero
        // duration below.
        if (distance <= 0.01f)
        {
            Debug.LogWarning("Distance to pallet position is too small, skipping movement.");
            yield break;
        }

        Vector3 startPosition = transform.position;

        float elapsed = 0f;
        // Time needed at the given speed; 3 units at 0.5 units/s gives 6 s.
        float duration = distance / speed;
        while (elapsed < duration && !isCancelled)
        {
            float t = elapsed / duration;
            // Interpolates from the fixed start position, so t grows linearly and the speed stays
            // constant; it reaches 1 only through the snap after the loop.
            transform.position = Vector3.Lerp(startPosition, targetPosition, t);
            elapsed += Time.deltaTime;
            yield return null;
        }

        if (!isCancelled)
        {
            // Snaps to the exact target because the last frame inside the loop stops short of t =
            // 1.
            transform.position = targetPosition;
            Debug.Log($"Hoàn thành di chuyển đến vị trí pallet ({x}, {y}) với tốc độ {speed} m/s.");
        }
        else
        {
            Debug.Log("Hủy di chuyển đến vị trí pallet do isCancelled=true.");
            yield break;
        }
        Debug.Log(
            $"Không xoay sau khi di chuyển đến vị trí pallet: giữ góc hiện tại, Unity eulerAngles.y={transform.eulerAngles.y:F2}°");
    }

    /// <summary>
    /// Checks for a pallet with a sphere placed maxDistance along the robot's local +X axis, not
    /// along its forward axis. The first collider in the mask that is tagged "Pallet" or whose name
    /// contains "Pallet" becomes the animation controller's pallet, and the method returns true.
    /// Otherwise the reference is cleared and false is returned.
    /// </summary>
    private bool CheckPallet(ActionData action)
    {
        // Sử dụng giá trị mặc định
        float radius = checkPalletRadius;
        // Defaults come from the constructor; a non-null action may override both through its
        // parameters.
        float maxDistance = checkPalletMaxDistance;
        LayerMask targetMask = checkPalletTargetMask;

        // Tùy chọn: Ghi đè bằng actionParameters nếu có
        if (action?.Parameters != null)
        {
            // Keys are "radius" and "distance"; later duplicates overwrite earlier ones, and
            // unparseable values keep the current value.
            foreach (var param in action.Parameters)
            {
                if (param.Key == "radius" && float.TryParse(param.Value.ToString(), out float pRadius))
                {
                    radius = pRadius;
                    Debug.Log($"Sử dụng radius từ actionParameters: {radius}");
                }
                else if (param.Key == "distance" && float.TryParse(param.Value.ToString(), out float pDistance))
                {
                    maxDistance = pDistance;
                    Debug.Log($"Sử dụng maxDistance từ actionParameters: {maxDistance}");
                }
            }
        }

        Vector3 origin = transform.position;
        Vector3 rayDirection = transform.right;
        // Probe centre; for example, at origin (0,0,0) with right = (1,0,0) and maxDistance 1.5,
        // the sphere sits at (1.5,0,0).
        Vector3 endPoint = origin + rayDirection * maxDistance;

        if (isDebuggingPalletCheck)
        {
            Debug.DrawRay(origin, rayDirection * maxDistance, Color.green, 0.1f);
        }

        // Only colliders on layers in targetMask are returned, so a pallet on another layer is
        // never found even with the right tag.
        Collider[] hitColliders = Physics.OverlapSphere(endPoint, radius, targetMask);
        foreach (var hitCollider in hitColliders)
        {
            // Either the tag or the name substring is enough; the first match in the returned
            // array wins and the rest are ignored.
            if (hitCollider.CompareTag("Pallet") || hitCollider.name.Contains("Pallet"))
            {
                Debug.Log($"Phát hiện pallet tại node: {hitCollider.name} (vị trí: {endPoint})");
                if (animationController != null)
                {
                    // This hands the pallet to the animation controller for the pick/drop that
                    // follows.
                    animationController.pallet = hitCollider.transform;
                    Debug.Log($"Đã gán pallet {hitCollider.name} vào AnimationControllerAPM.pallet.");
                }
                else
                {
                    Debug.LogWarning("AnimationControllerAPM là null, không thể gán pallet.");
                }

                return true;
            }
        }

        Debug.Log($"Không phát hiện pallet tại điểm kiểm tra (vị trí: {endPoint})");
        if (animationController != null)
        {
            // Cleared on a miss so that no earlier pallet is reused.
            animationController.pallet = null;
            Debug.Log("Không tìm thấy pallet, đặt AnimationControllerAPM.pallet thành null.");
        }

        return false;
    }

    /// <summary>
    /// Returns the value of the first "ro" parameter, which RotateRobot treats as radians; 0 means
    /// missing, empty or unparseable, so callers treat 0 as invalid.
    /// </summary>
    private float GetRotationAngle(ActionData action)
    {
        if (action.Parameters == null || action.Parameters.Length == 0)
        {
            Debug.LogWarning($"Action parameters are null or empty for rotation action (ActionId: {action.ActionId}).");
            return 0f;
        }

        // Only the first "ro" key is considered; a bad value returns 0 without looking at later
        // entries.
        foreach (var param in action.Parameters)
        {
            if (param.Key == "ro")
            {
                Debug.Log(
                    $"Found rotation parameter 'ro' with value: {param.Value} for ActionId: {action.ActionId}");
                if (float.TryParse(param.Value.ToString(), out float angle))
                {
                    return angle;
                }
                else
                {
                    Debug.LogWarning(
                        $"Invalid rotation parameter value: {param.Value} for ActionId: {action.ActionId}");
                    return 0f;
                }
            }
        }

        Debug.LogWarning(
            $"Rotation parameter 'ro' not found in action parameters for ActionId: {action.ActionId}.");
        return 0f;
    }

    /// <summary>
    /// Returns the first "distance" parameter when it parses to a positive number, otherwise 0,
    /// which callers treat as invalid.
    /// </summary>
    private float GetBackwardDistance(ActionData action)
    {
        if (action.Parameters == null || action.Parameters.Length == 0)
        {
            Debug.LogWarning(
                $"Action parameters are null or empty for moveBackward action (ActionId: {action.ActionId}).");
            return 0f;
        }

        foreach (var param in action.Parameters)
        {
            if (param.Key == "distance")
            {
                // Zero and negative values are rejected here, so a valid result is always strictly
                // positive.
                if (float.TryParse(param.Value.ToString(), out float distance) && distance > 0)
                {
                    Debug.Log(
                        $"Found backward distance parameter 'distance' with value: {distance} for ActionId: {action.ActionId}");
                    return distance;
                }
                else
                {
                    Debug.LogWarning(
                        $"Invalid backward distance value: {param.Value} (must be positive) for ActionId: {action.ActionId}");
                    return 0f;
                }
            }
        }

        Debug.LogWarning(
            $"Backward distance parameter 'distance' not found in action parameters for ActionId: {action.ActionId}.");
        return 0f;
    }

    /// <summary>
    /// Turns the robot about its local up axis by angleRad radians at rotationSpeed degrees per
    /// second, interpolating with Slerp each frame. It snaps to the exact target at the end unless
    /// cancelled, in which case it stays at the partial angle.
    /// </summary>
    private IEnumerator RotateRobot(float angleRad)
    {
        if (Mathf.Approximately(angleRad, 0))
        {
            Debug.LogWarning("Rotation angle is zero, skipping rotation.");
            yield break;
        }

        // Chuyển đổi angleRad (radian) thành độ
        float angleDeg = angleRad * Mathf.Rad2Deg;

        // The turn is relative to the current orientation, since the delta is multiplied onto the
        // start rotation.
        Quaternion startRotation = transform.rotation;
        Quaternion targetRotation = startRotation * Quaternion.Euler(0f, angleDeg, 0f);

        float elapsed = 0f;
        // Example: 1.5708 rad is about 90°, which gives 90 / 180 = 0.5 s; the Abs call makes
        // negative angles take the same time in the other direction.
        float duration = Mathf.Abs(angleDeg) / rotationSpeed;
        while (elapsed < duration && !isCancelled)
        {
            float t = elapsed / duration;
            transform.rotation = Quaternion.Slerp(startRotation, targetRotation, t);
            elapsed += Time.deltaTime;
            yield return null;
        }

        if (!isCancelled)
        {
            // Final snap, because the loop exits with t just below 1.
            transform.rotation = targetRotation;
            Debug.Log($"Hoàn thành xoay {angleRad} rad ({angleDeg} độ).");
        }
        else
        {
            Debug.Log("Hủy xoay do isCancelled=true.");
        }
    }

    /// <summary>
    /// Backs the robot up along its local -Z axis by distance units at moveSpeed, with linear
    /// interpolation from the fixed start point. It snaps to the exact end point unless cancelled.
    /// </summary>
    private IEnumerator MoveBackward(float distance)
    {
        if (distance <= 0)
        {
            Debug.LogWarning("Backward distance is zero or negative, skipping moveBackward.");
            yield break;
        }

        Vector3 startPosition = transform.position;
        // The direction is taken once at the start, so a turn during the move does not change the
        // path.
        Vector3 direction = -transform.forward;
        Vector3 targetPosition = startPosition + direction * distance;

        float elapsed = 0f;
        // Example: 2 units at moveSpeed 0.5 takes 4 s.
        float duration = distance / moveSpeed;
        while (elapsed < duration && !isCancelled)
        {
            float t = elapsed / duration;
            transform.position = Vector3.Lerp(startPosition, targetPosition, t);
            elapsed += Time.deltaTime;
            yield return null;
        }

        if (!isCancelled)
        {
            // Ensures the full distance is covered, because the last frame inside the loop stops
            // short of t = 1.
            transform.position = targetPosition;
            Debug.Log($"Hoàn thành đi lùi {distance} mét.");
        }
        else
        {
            Debug.Log("Hủy đi lùi do isCancelled=true.");
        }
    }

    /// <summary>
    /// Subscribed in the constructor; it only logs, and has no effect on completion or results.
    /// </summary>
    private void OnAnimationStateChanged(string actionType, string state)
    {
        Debug.Log($"Animation state changed: {actionType} -> {state}");
    }

    /// <summary>
    /// Carries one action's outcome from ExecuteAction to ExecuteNodeActions; ActionStatus holds
    /// the same strings that are sent to ActionStateSender.
    /// </summary>
    private class ExecutionResult
    {
        public bool IsActionSuccessful { get; set; }
        public string ActionStatus { get; set; }
        public string ResultDescription { get; set; }
    }
}
