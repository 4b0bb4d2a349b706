using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

/// <summary>
/// Tin nhắn state theo VDA 5050 gửi lên topic /state.
/// </summary>
[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public class SendState
{
    public uint HeaderId { get; set; }
    public string Timestamp { get; set; }
    public string Version { get; set; }
    public string Manufacturer { get; set; }
    public string SerialNumber { get; set; }
    public Map[] Maps { get; set; }
    public string OrderId { get; set; }
    public int OrderUpdateId { get; set; }
    public string ZoneSetId { get; set; }
    public string LastNodeId { get; set; }
    public int LastNodeSequenceId { get; set; }
    public NodeState[] NodeStates { get; set; }
    public EdgeState[] EdgeStates { get; set; }
    public bool Driving { get; set; }
    public bool Paused { get; set; }
    public bool NewBaseRequest { get; set; }
    public float DistanceSinceLastNode { get; set; }
    public AgvPosition AgvPosition { get; set; }
    public Velocity Velocity { get; set; }
    public Load[] Loads { get; set; }
    public ActionState[] ActionStates { get; set; }
    public BatteryState BatteryState { get; set; }
    public string OperatingMode { get; set; }
    public Error[] Errors { get; set; }
    public Information[] Information { get; set; }
    public SafetyState SafetyState { get; set; }
}

/// <summary>
/// Bản đồ có trên AMR.
/// </summary>
[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public class Map
{
    public string MapId { get; set; }
    public string MapVersion { get; set; }
    public string MapDescription { get; set; }
    public string MapStatus { get; set; }
}

/// <summary>
/// Trạng thái node của order hiện tại.
/// </summary>
[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public class NodeState
{
    public string NodeId { get; set; }
    public int SequenceId { get; set; }
    public string NodeDescription { get; set; }
    public bool Released { get; set; }
    public NodePosition NodePosition { get; set; }
}

/// <summary>
/// Trạng thái edge của order hiện tại.
/// </summary>
[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public class EdgeState
{
    public string EdgeId { get; set; }
    public int SequenceId { get; set; }
    public string EdgeDescription { get; set; }
    public bool Released { get; set; }
    public Trajectory Trajectory { get; set; }
}

/// <summary>
/// Vị trí của AMR trên bản đồ.
/// </summary>
[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public class AgvPosition
{
    public float X { get; set; }
    public float Y { get; set; }
    public float Theta { get; set; }
    public string MapId { get; set; }
    public string MapDescription { get; set; }
    public bool PositionInitialized { get; set; }
    public float LocalizationScore { get; set; }
    public float DeviationRange { get; set; }
}

/// <summary>
/// Vận tốc của AMR (m/s, rad/s).
/// </summary>
[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public class Velocity
{
    public float Vx { get; set; }
    public float Vy { get; set; }
    public float Omega { get; set; }
}

/// <summary>
/// Trạng thái của một action.
/// </summary>
[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public class ActionState
{
    public string ActionId { get; set; }
    public string ActionType { get; set; }
    public string ActionDescription { get; set; }
    public string ActionStatus { get; set; }
    public string ResultDescription { get; set; }
}

/// <summary>
/// Trạng thái pin.
/// </summary>
[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public class BatteryState
{
    public float BatteryCharge { get; set; }
    public float BatteryVoltage { get; set; }
    public float BatteryHealth { get; set; }
    public bool Charging { get; set; }
    public float Reach { get; set; }
}

/// <summary>
/// Trạng thái an toàn.
/// </summary>
[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public class SafetyState
{
    public string EStop { get; set; }
    public bool FieldViolation { get; set; }
}

/// <summary>
/// Tải đang mang.
/// </summary>
public class Load
{
}

/// <summary>
/// Lỗi của AMR.
/// </summary>
public class Error
{
}

/// <summary>
/// Thông tin của AMR.
/// </summary>
public class Information
{
}
