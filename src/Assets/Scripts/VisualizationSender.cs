using System;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Gửi vị trí, vận tốc của AMR lên topic /visualization và trạng thái lên topic /state.
/// </summary>
public class VisualizationSender
{
    private readonly MqttClientManager mqttClientManager;
    private readonly Transform transform;
    private readonly OrderProcessor orderProcessor;
    private readonly string visualizationTopic;
    private readonly string stateTopic;
    private readonly string serialNumber;
    private readonly string initialMapId;
    private readonly PathMover pathMover;
    private uint headerIdCounter;
    private Vector3 velocity;
    private float angularVelocity;

    // Constructor
    public VisualizationSender(MqttClientManager mqttClientManager, Transform transform, OrderProcessor orderProcessor,
        string visualizationTopic, string stateTopic, string serialNumber, string initialMapId, PathMover pathMover)
    {
        this.mqttClientManager = mqttClientManager;
        this.transform = transform;
        this.orderProcessor = orderProcessor;
        this.visualizationTopic = visualizationTopic;
        this.stateTopic = stateTopic;
        this.serialNumber = serialNumber;
        this.initialMapId = initialMapId;
        this.pathMover = pathMover;
        this.headerIdCounter = 0;
    }

    /// <summary>
    /// Lấy mapId hiện tại từ OrderProcessor, hoặc mapId ban đầu nếu chưa có order.
    /// </summary>
    private string CurrentMapId => string.IsNullOrEmpty(orderProcessor.CurrentMapId) ? initialMapId : orderProcessor.CurrentMapId;

    /// <summary>
    /// Cập nhật vận tốc hiện tại của AMR.
    /// </summary>
    /// <param name="velocity">Vận tốc tuyến tính (m/s, Unity).</param>
    /// <param name="angularVelocity">Vận tốc góc (rad/s).</param>
    public void SetVelocity(Vector3 velocity, float angularVelocity)
    {
        this.velocity = velocity;
        this.angularVelocity = angularVelocity;
    }

    /// <summary>
    /// Gửi vị trí và vận tốc hiện tại lên topic visualization.
    /// </summary>
    public async void SendVisualization()
    {
        try
        {
            var visualization = new
            {
                headerId = headerIdCounter++,
                timestamp = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"),
                version = "1.0.0",
                manufacturer = "bradaVik",
                serialNumber,
                agvPosition = CreateAgvPosition(),
                velocity = CreateVelocity()
            };
            await mqttClientManager.PublishAsync(visualizationTopic, JsonConvert.SerializeObject(visualization));
        }
        catch (Exception e)
        {
            Debug.LogError($"Lỗi khi gửi visualization lên topic {visualizationTopic}: {e.Message}");
        }
    }

    /// <summary>
    /// Gửi trạng thái order, vị trí, vận tốc và trạng thái các action của order hiện tại lên topic state.
    /// </summary>
    public async void SendState()
    {
        try
        {
            var order = orderProcessor.CurrentOrder;
            var actions = order == null
                ? new ActionData[0]
                : order.Nodes.SelectMany(n => n.Actions ?? new ActionData[0]).Concat(order.Edges.SelectMany(e => e.Actions ?? new ActionData[0]));
            var actionStates = actions.Select(a => new ActionState
            {
                ActionId = a.ActionId,
                ActionType = a.ActionType,
                ActionDescription = a.ActionDescription ?? "",
                ActionStatus = a.ActionStatus ?? "WAITING"
            }).ToArray();

            var state = ActionStateSender.CreateState(headerIdCounter++, serialNumber, CurrentMapId, orderProcessor, pathMover, actionStates);
            state.AgvPosition = CreateAgvPosition();
            state.Velocity = CreateVelocity();

            await mqttClientManager.PublishAsync(stateTopic, JsonConvert.SerializeObject(state, Formatting.None));
        }
        catch (Exception e)
        {
            Debug.LogError($"Lỗi khi gửi state lên topic {stateTopic}: {e.Message}");
        }
    }

    private AgvPosition CreateAgvPosition()
    {
        return new AgvPosition
        {
            X = transform.position.x,
            Y = transform.position.z,
            Theta = pathMover.CurrentVdaTheta,
            MapId = CurrentMapId,
            MapDescription = "",
            PositionInitialized = true,
            LocalizationScore = 1.0f,
            DeviationRange = 0.0f
        };
    }

    private Velocity CreateVelocity()
    {
        return new Velocity
        {
            Vx = velocity.x,
            Vy = velocity.z,
            Omega = angularVelocity
        };
    }
}
