/*
 * Turns incoming instant-action JSON into work queued for the Unity main thread, and publishes
 * state and cancel messages over MQTT. Instant actions are deserialized off the main thread,
 * filtered by serial number, and routed by action type to the order processor or the animation
 * controller through UnityMainThreadDispatcher. Outgoing state reports are built by CreateState
 * from the current order and the mover's moving flag, then sent to the state topic. Cancel notices
 * go to the instant-actions topic from a coroutine that polls the publish task each frame. One
 * header counter numbers the state reports and cancel notices sent by an instance.
 */
using System;
using UnityEngine;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Collections;
using System.Linq;

public class ActionStateSender
{
    private readonly MqttClientManager mqttClientManager;
    private readonly OrderProcessor orderProcessor;
    private readonly AnimationControllerAPM animationController;
    private readonly string stateTopic;
    private readonly string instantActionsTopic;
    private readonly string serialNumber;
    private readonly string currentMapId;
    private readonly PathMover pathMover;
    /// <summary>
    /// Shared sequence for SendActionStateAsync and SendCancelOrder; post-increment means the first
    /// message carries 0, the next 1, and so on, wrapping silently at uint.MaxValue in the default
    /// unchecked context.
    /// </summary>
    private uint headerIdCounter;

    public ActionStateSender(MqttClientManager mqttClientManager, OrderProcessor orderProcessor, AnimationControllerAPM animationController,
        string stateTopic, string instantActionsTopic, string serialNumber, string currentMapId, PathMover pathMover)
    {
        this.mqttClientManager = mqttClientManager;
        this.orderProcessor = orderProcessor;
        this.animationController = animationController;
        this.stateTopic = stateTopic;
        this.instantActionsTopic = instantActionsTopic;
        this.serialNumber = serialNumber;
        this.currentMapId = currentMapId;
        this.pathMover = pathMover;
        this.headerIdCounter = 0;
    }

    /// <summary>
    /// Declared async void, so callers cannot await it or see its exceptions; every failure,
    /// including a JSON literal null that makes instantAction null, ends in the catch and is only
    /// logged.
    /// </summary>
    public async void ProcessInstantActionJson(string json)
    {
        try
        {
            // Deserialization runs on a thread-pool thread, so all Unity-facing work below is
            // pushed through UnityMainThreadDispatcher instead of being called directly.
            InstantActionData instantAction = await Task.Run(() => JsonConvert.DeserializeObject<InstantActionData>(json));

            // A message without an Actions array, or with null entries in it, produces no effect
            // and no log.
            if (instantAction.Actions != null)
            {
                foreach (var action in instantAction.Actions)
                {
                    if (action != null)
                    {
                        Debug.Log($"Nhận được instant action: ActionType={action.ActionType}, ActionId={action.ActionId ?? "null"}, SerialNumber={serialNumber}");

                        // The serial number belongs to the whole message but is checked per
                        // action, so a foreign message logs one warning per non-null action and
                        // runs none of them.
                        if (instantAction.SerialNumber != serialNumber)
                        {
                            Debug.LogWarning($"Action có serialNumber ({instantAction.SerialNumber}) không khớp với serialNumber của robot ({serialNumber}). Bỏ qua.");
                            continue;
                        }

                        switch (action.ActionType)
                        {
                            case "cancelOrder":
                                Debug.Log($"Nhận được lệnh cancelOrder, ActionId: {action.ActionId ?? "null"}, SerialNumber: {serialNumber}, HeaderId: {instantAction.HeaderId}");
                                // Enqueued rather than called, so the cancel runs later on the
                                // main thread, after this method has moved on.
                                UnityMainThreadDispatcher.Enqueue(() => orderProcessor.CancelOrder());
                                break;
                            case "pick":
                                // With no animation controller the action is dropped without a
                                // warning, unlike an unknown type, which does log one.
                                if (animationController != null)
                                {
                                    UnityMainThreadDispatcher.Enqueue(() => {
                                        // pick maps to OnKey2 and drop to OnKey1.
                                        animationController.OnKey2();
                                        Debug.Log($"Đã kích hoạt animation U cho instant action: {action.ActionType}");
                                    });
                                }
                                break;
                            case "drop":
                                if (animationController != null)
                                {
                                    UnityMainThreadDispatcher.Enqueue(() => {
                                        animationController.OnKey1();
                                        Debug.Log($"Đã kích hoạt animation D cho instant action: {action.ActionType}");
                                    });
                                }
                                break;
                            default:
                                Debug.LogWarning($"Instant ActionType không được hỗ trợ: {action.ActionType}, SerialNumber: {serialNumber}");
                                break;
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError($"Lỗi khi phân tích JSON instant action cho robot với serialNumber {serialNumber}: {e.Message}");
        }
    }

    /// <summary>
    /// Overwrites the caller's ActionData status and description, so that object keeps the last
    /// reported values. Failures from building, serializing or publishing are logged and not
    /// rethrown, so awaiting this does not fault on those errors.
    /// </summary>
    public async Task SendActionStateAsync(ActionData action, string referenceId, string referenceType, string actionStatus, string resultDescription)
    {
        try
        {
            action.ActionStatus = actionStatus;
            action.ActionDescription = resultDescription;

            var actionState = new ActionState
            {
                ActionId = !string.IsNullOrEmpty(action.ActionId) ? action.ActionId : Guid.NewGuid().ToString(),
                ActionType = action.ActionType,
                ActionDescription = action.ActionDescription ?? "",
                ActionStatus = actionStatus
            };

            // Each report carries exactly one action state, plus a full snapshot of the current
            // order.
            var state = CreateState(headerIdCounter++, serialNumber, currentMapId, orderProcessor, pathMover, new[] { actionState });

            string stateJson = JsonConvert.SerializeObject(state, Formatting.None);
            await mqttClientManager.PublishAsync(stateTopic, stateJson);
            Debug.Log($"Đã gửi trạng thái action {action.ActionType} ({referenceType} {referenceId}): {actionStatus} - {resultDescription}");
        }
        catch (Exception e)
        {
            Debug.LogError($"Lỗi khi gửi trạng thái action {action.ActionType} ({referenceType} {referenceId}): {e.Message}");
        }
    }

    /// <summary>
    /// Tạo tin nhắn state theo VDA 5050 từ order hiện tại của OrderProcessor; dùng chung với VisualizationSender.
    /// </summary>
    public static SendState CreateState(uint headerId, string serialNumber, string currentMapId, OrderProcessor orderProcessor,
        PathMover pathMover, ActionState[] actionStates)
    {
        // Reads the order processor and mover once per call; a null orderProcessor yields an empty
        // order id, update id 0 and empty node and edge arrays, while a null pathMover reads as
        // not moving.
        return new SendState
        {
            HeaderId = headerId,
            Timestamp = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"),
            Version = "1.0.0",
            Manufacturer = "bradaVik",
            SerialNumber = serialNumber,
            Maps = new[] { new Map { MapId = currentMapId, MapVersion = "1.0", MapDescription = "Default map", MapStatus = "ENABLED" } },
            OrderId = orderProcessor?.OrderId ?? "",
            OrderUpdateId = orderProcessor?.OrderId != null ? 1 : 0,
            ZoneSetId = "",
            LastNodeId = orderProcessor?.LastNodeId ?? "",
            LastNodeSequenceId = orderProcessor?.LastNodeSequenceId ?? 0,
                
            NodeStates = orderProcessor?.CurrentOrder?.Nodes?.Select(n => new NodeState
            {
                NodeId = n.NodeId,
                SequenceId = n.SequenceId,
                NodeDescription = n.NodeDescription ?? "",
                Released = n.Released,
                NodePosition = n.NodePosition == null ? null : new NodePosition
                {
                    X = n.NodePosition.X,
                    Y = n.NodePosition.Y,
                    Theta = n.NodePosition.Theta,
                    AllowedDeviationXY = n.NodePosition.AllowedDeviationXY,
                    AllowedDeviationTheta = n.NodePosition.AllowedDeviationTheta,
                    MapId = n.NodePosition.MapId,
                    MapDescription = n.NodePosition.MapDescription ?? ""
                }
            }).ToArray() ?? new NodeState[0],
            EdgeStates = orderProcessor?.CurrentOrder?.Edges?.Select(e => new EdgeState
            {
                EdgeId = e.EdgeId,
                SequenceId = e.SequenceId,
                EdgeDescription = e.EdgeDescription ?? "",
                Released = e.Released,
                Trajectory = e.Trajectory == null ? null : new Trajectory
                {
                    Degree = e.Trajectory.Degree,
                    KnotVector = e.Trajectory.KnotVector,
                    ControlPoints = e.Trajectory.ControlPoints?.Select(cp => new ControlPoint
                    {
                        X = cp.X,
                        Y = cp.Y,
                        Weight = cp.Weight
                    }).ToArray()
                }
            }).ToArray() ?? new EdgeState[0],
                
            Driving = pathMover?.IsMoving ?? false,
            Paused = !(pathMover?.IsMoving ?? false),
            NewBaseRequest = !(pathMover?.IsMoving ?? false),
            DistanceSinceLastNode = 1.5314832f,
            AgvPosition = new AgvPosition
            {
                X = 0.0f,
                Y = 0.0f,
                Theta = 0.0f,
                MapId = currentMapId,
                MapDescription = "",
                PositionInitialized = true,
                LocalizationScore = 0.7f,
                DeviationRange = 0.1f
            },
            Velocity = new Velocity
            {
                Vx = 0.0f,
                Vy = 0.0f,
                Omega = 0.0f
            },
            Loads = new Load[0],
            ActionStates = actionStates,
            BatteryState = new BatteryState
            {
                BatteryCharge = 80.0f,
                BatteryVoltage = 48.0f,
                BatteryHealth = 100.0f,
                Charging = false,
                Reach = 1000.0f
            },
            OperatingMode = "AUTOMATIC",
            Errors = new Error[0],
            Information = new Information[0],
            SafetyState = new SafetyState
            {
                EStop = "NONE",
                FieldViolation = false
            }
        };
    }

    /// <summary>
    /// Unlike the other senders it echoes the incoming message's header id instead of consuming
    /// headerIdCounter, and falls back to this robot's serial number when the message has none.
    /// </summary>
    private async Task SendActionConfirmation(InstantActionData instantAction, ActionData action, string actionStatus, string resultDescription)
    {
        try
        {
            var confirmation = new CancelConfirmationData
            {
                HeaderId = instantAction.HeaderId,
                Timestamp = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"),
                Version = instantAction.Version ?? "0.0.1",
                Manufacturer = instantAction.Manufacturer ?? "bradaVik",
                SerialNumber = instantAction.SerialNumber ?? this.serialNumber,
                ActionStates = new[] { new ActionState { ActionId = string.IsNullOrEmpty(action.ActionId) ? Guid.NewGuid().ToString() : action.ActionId, ActionType = action.ActionType, ActionStatus = actionStatus, ResultDescription = resultDescription } }
            };

            string confirmationJson = JsonConvert.SerializeObject(confirmation, Formatting.None);
            await mqttClientManager.PublishAsync(stateTopic, confirmationJson);
            Debug.Log($"Đã gửi xác nhận action {action.ActionType} lên topic {stateTopic}: {confirmationJson}");
        }
        catch (Exception e)
        {
            Debug.LogError($"Lỗi khi gửi xác nhận action {action.ActionType}: {e.Message}");
        }
    }

    /// <summary>
    /// Runs as a Unity coroutine; a null node or action ends it at once with nothing cancelled or
    /// sent.
    /// </summary>
    public IEnumerator SendCancelOrder(Node node, ActionData action)
    {
        if (node == null) yield break;
        if (action == null) yield break;

        // Without an order processor nothing can be cancelled locally, so only a notice is
        // published, with ORDER_ID set to unknown and the serial number taken from this instance.
        if (orderProcessor == null)
        {
            var cancelOrderResult = new
            {
                headerId = headerIdCounter++,
                timestamp = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"),
                version = "0.0.1",
                manufacturer = "bradaVik",
                serialNumber = serialNumber ?? "unknown",
                actionStates = new[]
                {
                    new
                    {
                        actionType = "cancelOrder",
                        actionId = Guid.NewGuid().ToString(),
                        resultDescription = $"Không có pallet tại node {node.NodeDescription}",
                        actionStatus = "NONE",
                        actionParameters = new[]
                        {
                            new { key = "ORDER_ID", value = "unknown" },
                            new { key = "REASON", value = "Không có pallet" }
                        }
                    }
                }
            };

            string cancelJson = JsonConvert.SerializeObject(cancelOrderResult);
            if (mqttClientManager != null)
            {
                var publishTask = mqttClientManager.PublishAsync(instantActionsTopic, cancelJson);
                // Coroutines cannot await, so the publish task is polled once per frame until it
                // completes, then checked for a fault.
                while (!publishTask.IsCompleted)
                {
                    yield return null;
                }
                if (publishTask.IsFaulted)
                {
                    Debug.LogError($"Lỗi khi gửi JSON cancelOrder: {publishTask.Exception?.Message}");
                }
                else
                {
                    Debug.Log($"Đã gửi JSON cancelOrder lên topic instantActions: {cancelJson}");
                }
            }
            else
            {
                Debug.LogError("MqttClientManager is null. Cannot send cancel order message.");
            }
            yield break;
        }

        // The cancel is only queued here; the log line and payload below read OrderId right after
        // queuing.
        UnityMainThreadDispatcher.Enqueue(() => orderProcessor.CancelOrder());

        Debug.Log($"Đã hủy order với OrderId: {orderProcessor.OrderId ?? "N/A"} do không có pallet tại node {node.NodeDescription}");

        var cancelOrderResultData = new
        {
            headerId = headerIdCounter++,
            timestamp = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"),
            version = "0.0.1",
            manufacturer = "bradaVik",
            serialNumber = orderProcessor.SerialNumber ?? "unknown",
            actionStates = new[]
            {
                new
                {
                    actionType = "cancelOrder",
                    actionId = Guid.NewGuid().ToString(),
                    resultDescription = $"Không có pallet tại node {node.NodeDescription}",
                    actionStatus = "NONE",
                    actionParameters = new[]
                    {
                        new { key = "ORDER_ID", value = orderProcessor.OrderId ?? "" },
                        new { key = "REASON", value = "Không có pallet" }
                    }
                }
            }
        };

        // The message goes to the instant-actions topic, not the state topic used by
        // SendActionStateAsync.
        if (mqttClientManager != null)
        {
            string cancelJson = JsonConvert.SerializeObject(cancelOrderResultData);
            var publishTask = mqttClientManager.PublishAsync(instantActionsTopic, cancelJson);
            while (!publishTask.IsCompleted)
            {
                yield return null;
            }
            // Only a faulted task is logged as an error; any other completed task takes the
            // success log.
            if (publishTask.IsFaulted)
            {
                Debug.LogError($"Lỗi khi gửi JSON cancelOrder: {publishTask.Exception?.Message}");
            }
            else
            {
                Debug.Log($"Đã gửi JSON cancelOrder lên topic instantActions: {cancelJson}");
            }
        }
        else
        {
            Debug.LogError("MqttClientManager is null. Cannot send cancel order message.");
        }
    }
}
