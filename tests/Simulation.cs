/*
 * Test harness that builds the robot scene against a real in-process MQTT broker on a free
 * loopback port. A second client subscribes to every topic, so tests can read what the robot
 * publishes. Unity log messages are captured with their game time. The test thread drives frames
 * by hand with a fixed DeltaTime, and helpers build VDA-style orders, nodes, edges and actions and
 * decode the state messages. Dispose tears everything down in reverse, so each test starts from
 * its own scene.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The example's scene with AMR, joined to an in-process MQTT broker on a loopback port, and a client that
/// watches every topic. The frame loop is stepped with a fixed deltaTime.
/// </summary>
public sealed class Simulation : IDisposable
{
    /// <summary>
    /// At 0.05 seconds per frame, one simulated second is 20 frames.
    /// </summary>
    public const float DeltaTime = 0.05f;
    public const string AgvId = "AMR-T";
    /// <summary>
    /// Node coordinates X and Y map to world x and z. The tests build expected positions as
    /// Vector3(X, 0, Y).
    /// </summary>
    public static readonly Vector3 N0 = new Vector3(23.120894f, 0f, 19.320499f);
    public static readonly float X0 = N0.x;
    public static readonly float Y0 = N0.z;

    private readonly MqttServer server;
    private readonly IMqttClient client;
    /// <summary>
    /// Filled on MQTT client threads and read on the test thread, hence the concurrent queue.
    /// </summary>
    public readonly ConcurrentQueue<(string Topic, string Payload)> Messages = new ConcurrentQueue<(string, string)>();
    /// <summary>
    /// Time stores Time.time, which lets LoggedAt compare the order of events in simulated time.
    /// </summary>
    public readonly ConcurrentQueue<(LogType Type, string Text, float Time)> Logs = new ConcurrentQueue<(LogType, string, float)>();
    public readonly GameObject Robot;

    public Simulation(string agvId = AgvId, string moreSettings = "", bool broker = true)
    {
        // The test thread blocks while it steps the loop: MQTTnet's work must not wait for a pool thread.
        ThreadPool.SetMinThreads(16, 16);
        int port = FreePort();
        // Hooked before the broker and the scene exist, so the robot's connection logs are
        // captured too.
        Application.logMessageReceived += OnLog;
        if (broker)
        {
            var options = new MqttServerOptionsBuilder().WithDefaultEndpoint()
                .WithDefaultEndpointBoundIPAddress(IPAddress.Loopback).WithDefaultEndpointPort(port).WithMaxPendingMessagesPerClient(100000).Build();
            server = new MqttServerFactory().CreateMqttServer(options);
            server.StartAsync().GetAwaiter().GetResult();
            client = new MqttClientFactory().CreateMqttClient();
            client.ApplicationMessageReceivedAsync += e =>
            {
                Messages.Enqueue((e.ApplicationMessage.Topic, e.ApplicationMessage.ConvertPayloadToString()));
                return Task.CompletedTask;
            };
            client.ConnectAsync(new MqttClientOptionsBuilder().WithTcpServer("127.0.0.1", port).WithClientId("test").Build())
                .GetAwaiter().GetResult();
            // The "#" filter also receives the robot's own publications, such as state and
            // instantActions.
            client.SubscribeAsync(new MqttClientSubscribeOptionsBuilder().WithTopicFilter("#").Build()).GetAwaiter().GetResult();
        }

        // moreSettings is spliced inside the JSON object just before the closing brace, so it must
        // begin with a comma, e.g. ", \"key\": 1".
        Robot = SampleScene.Build($"{{\"mqttBroker\": \"127.0.0.1\", \"mqttPort\": {port}, \"agvId\": \"{agvId}\", \"mqttClientId\": \"{agvId}\"{moreSettings}}}");
        if (broker)
        {
            // Up to 100 simulated seconds, which is 2000 frames, for the robot to report its
            // connection.
            StepUntil(() => Logged("Đã kết nối MQTT broker"), 100);
        }
    }

    public Vector3 Position => Robot.transform.position;

    public LineRenderer[] Lines => UnityEngine.Object.FindObjectsOfType<LineRenderer>();

    /// <summary>
    /// Every BoxCollider in the scene counts as a pallet.
    /// </summary>
    public Transform[] Pallets => UnityEngine.Object.FindObjectsOfType<BoxCollider>().Select(c => c.transform).ToArray();

    public void Publish(string topic, string payload) => client.PublishStringAsync(topic, payload).GetAwaiter().GetResult();

    public void StopBroker() => server.StopAsync().GetAwaiter().GetResult();

    public void Step(float seconds)
    {
        // The frame count is rounded, so Step(0.2f) runs 4 frames and Step(2f) runs 40.
        for (int frame = 0; frame < Math.Round(seconds / DeltaTime); frame++)
        {
            Player.Step(DeltaTime);
            // The short sleep gives the MQTT threads a chance to run between frames.
            Thread.Sleep(1);
        }
    }

    /// <summary>Steps until the condition holds, failing after maxSeconds of simulated time.</summary>
    public void StepUntil(Func<bool> condition, float maxSeconds = 60)
    {
        // The condition is checked before each frame, so a condition that already holds steps
        // nothing. The time counts simulated seconds, e.g. 30 seconds allows 600 frames.
        for (float time = 0; !condition(); time += DeltaTime)
        {
            Assert.True(time < maxSeconds, "condition not met in time");
            Player.Step(DeltaTime);
            Thread.Sleep(1);
        }
    }

    /// <summary>
    /// The type must match exactly. Warnings and errors are found only when their LogType is
    /// passed.
    /// </summary>
    public bool Logged(string fragment, LogType type = LogType.Log) => Logs.Any(l => l.Type == type && l.Text.Contains(fragment));

    /// <summary>
    /// Returns the earliest matching entry of any type, and throws if nothing matches.
    /// </summary>
    public float LoggedAt(string fragment) => Logs.First(l => l.Text.Contains(fragment)).Time;

    /// <summary>
    /// Parses every matching message again on each call, in arrival order.
    /// </summary>
    public IEnumerable<JObject> On(string topic) => Messages.Where(m => m.Topic == topic).Select(m => JObject.Parse(m.Payload));

    /// <summary>The statuses that state reported for an action, repeats folded.</summary>
    public string[] Statuses(string actionId)
    {
        // Only consecutive repeats are folded: WAITING, WAITING, FINISHED gives WAITING, FINISHED,
        // but a status that comes back after another one is listed again.
        var statuses = new List<string>();
        foreach (JToken actionState in On("state").SelectMany(s => s["actionStates"]).Where(a => (string)a["actionId"] == actionId))
        {
            if (statuses.Count == 0 || statuses[^1] != (string)actionState["actionStatus"])
            {
                statuses.Add((string)actionState["actionStatus"]);
            }
        }
        return statuses.ToArray();
    }

    /// <summary>The result description that ActionStateSender last sent for an action.</summary>
    public string Description(string actionId) => On("state").SelectMany(s => s["actionStates"])
        .Last(a => (string)a["actionId"] == actionId)["actionDescription"].ToString();

    public void SendOrder(OrderData order) => Publish("order", JsonConvert.SerializeObject(order));

    /// <summary>Sends the order, steps until the robot has finished it, and lets what it published arrive.</summary>
    public void RunOrder(OrderData order, float maxSeconds = 60)
    {
        SendOrder(order);
        StepUntil(() => Logged($"Hoàn thành order. OrderId: {order.OrderId}"), maxSeconds);
        // Wall-clock wait so that the publications that follow the completion log reach Messages.
        Thread.Sleep(200);
    }

    /// <summary>
    /// The actionId is the type plus "-1", and each call sends a single action with headerId 1.
    /// </summary>
    public void SendInstantAction(string actionType, string serialNumber = AgvId) => Publish("instantActions", JsonConvert.SerializeObject(
        new InstantActionData { HeaderId = 1, SerialNumber = serialNumber, Actions = new[] { new ActionData { ActionType = actionType, ActionId = actionType + "-1" } } }));

    public static OrderData Order(string orderId, Node[] nodes, Edge[] edges, string serialNumber = AgvId) =>
        new OrderData { OrderId = orderId, SerialNumber = serialNumber, Nodes = nodes, Edges = edges };

    /// <summary>
    /// Every node is released and on map "map", with its description equal to its id.
    /// </summary>
    public static Node Node(string nodeId, int sequenceId, float x, float y, float theta, params ActionData[] actions) => new Node
    {
        NodeId = nodeId,
        SequenceId = sequenceId,
        NodeDescription = nodeId,
        Released = true,
        NodePosition = new NodePosition { X = x, Y = y, Theta = theta, MapId = "map" },
        Actions = actions
    };

    /// <summary>A straight edge, or a quadratic B-spline through the given control point.</summary>
    public static Edge Edge(int sequenceId, Node start, Node end, ActionData[] actions = null, (float X, float Y)? control = null) => new Edge
    {
        EdgeId = $"e{sequenceId}",
        SequenceId = sequenceId,
        Released = true,
        StartNodeId = start.NodeId,
        EndNodeId = end.NodeId,
        MaxSpeed = 0.5f,
        Trajectory = control == null
            ? new Trajectory { Degree = 1, KnotVector = new[] { 0f, 0f, 1f, 1f }, ControlPoints = new[] { Point(start), Point(end) } }
            : new Trajectory
            {
                Degree = 2,
                KnotVector = new[] { 0f, 0f, 0f, 1f, 1f, 1f },
                ControlPoints = new[] { Point(start), new ControlPoint { X = control.Value.X, Y = control.Value.Y, Weight = 1 }, Point(end) }
            },
        Actions = actions ?? new ActionData[0]
    };

    /// <summary>
    /// Parameters keep the order in which they are given, and no parameters gives an empty array.
    /// </summary>
    public static ActionData Action(string actionType, string actionId, string blockingType = "NONE", params (string Key, string Value)[] parameters) => new ActionData
    {
        ActionType = actionType,
        ActionId = actionId,
        BlockingType = blockingType,
        Parameters = parameters.Select(p => new ActionParameter { Key = p.Key, Value = p.Value }).ToArray()
    };

    /// <summary>
    /// A weight of 1 leaves the curve unweighted, so it is a plain B-spline.
    /// </summary>
    private static ControlPoint Point(Node node) => new ControlPoint { X = node.NodePosition.X, Y = node.NodePosition.Y, Weight = 1 };

    private void OnLog(string condition, string stackTrace, LogType type) => Logs.Enqueue((type, condition, Time.time));

    private static int FreePort()
    {
        // Port 0 lets the OS choose a free port, which is read back and released for the broker.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public void Dispose()
    {
        // The player is stopped first, then the log hook is removed. The client and server are
        // null when no broker was started.
        Player.Quit();
        Application.logMessageReceived -= OnLog;
        client?.DisconnectAsync().GetAwaiter().GetResult();
        server?.StopAsync().GetAwaiter().GetResult();
    }
}
