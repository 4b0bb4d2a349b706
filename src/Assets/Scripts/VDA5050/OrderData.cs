using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

/// <summary>
/// Order theo VDA 5050 nhận từ topic /order.
/// </summary>
[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public class OrderData
{
    public string SerialNumber { get; set; }
    public string OrderId { get; set; }
    public Node[] Nodes { get; set; }
    public Edge[] Edges { get; set; }
}

/// <summary>
/// Node của order: vị trí và các action tại node.
/// </summary>
[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public class Node
{
    public string NodeId { get; set; }
    public int SequenceId { get; set; }
    public string NodeDescription { get; set; }
    public bool Released { get; set; }
    public NodePosition NodePosition { get; set; }
    public ActionData[] Actions { get; set; }
}

/// <summary>
/// Vị trí của node trên bản đồ (x, y theo mét, theta theo rad).
/// </summary>
[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public class NodePosition
{
    public float X { get; set; }
    public float Y { get; set; }
    public float Theta { get; set; }
    public float AllowedDeviationXY { get; set; }
    public float AllowedDeviationTheta { get; set; }
    public string MapId { get; set; }
    public string MapDescription { get; set; }
}

/// <summary>
/// Edge của order: nối hai node theo quỹ đạo, kèm các action trên edge.
/// </summary>
[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public class Edge
{
    public string EdgeId { get; set; }
    public int SequenceId { get; set; }
    public string EdgeDescription { get; set; }
    public bool Released { get; set; }
    public string StartNodeId { get; set; }
    public string EndNodeId { get; set; }
    public float MaxSpeed { get; set; }
    public Trajectory Trajectory { get; set; }
    public ActionData[] Actions { get; set; }
}

/// <summary>
/// Quỹ đạo NURBS của edge: bậc, vector nút và các điểm điều khiển.
/// </summary>
[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public class Trajectory
{
    public int Degree { get; set; }
    public float[] KnotVector { get; set; }
    public ControlPoint[] ControlPoints { get; set; }
}

/// <summary>
/// Điểm điều khiển của quỹ đạo.
/// </summary>
[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public class ControlPoint
{
    public float X { get; set; }
    public float Y { get; set; }
    public float Weight { get; set; }
}

/// <summary>
/// Action của node, edge hoặc instant action.
/// </summary>
[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public class ActionData
{
    public string ActionType { get; set; }
    public string ActionId { get; set; }
    public string ActionDescription { get; set; }
    public string BlockingType { get; set; }
    [JsonProperty("actionParameters")]
    public ActionParameter[] Parameters { get; set; }
    public string ActionStatus { get; set; }
}

/// <summary>
/// Tham số của action (key, value).
/// </summary>
[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public class ActionParameter
{
    public string Key { get; set; }
    public object Value { get; set; }
}
