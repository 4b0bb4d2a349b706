/*
 * Runs one simulated vehicle in a Unity scene. At startup it builds a set of helper objects that
 * all share this transform, connects them to an MQTT broker, and then keeps republishing a fixed
 * list of sample orders to the order topic. Incoming order and instant-action strings arrive in
 * two concurrent queues, and Update drains them on the main thread: instant actions go to
 * ActionStateSender, and orders whose serialNumber equals agvId go to OrderProcessor, at most two
 * per frame. Each frame it also forwards yaw changes to PathMover, derives velocities from
 * frame-to-frame transform deltas, and on a fixed interval publishes visualization and state
 * through VisualizationSender. Start must build the helpers in its current order, because
 * PathMover and ActionExecutor depend on each other and are joined by a setter once both exist.
 */
using UnityEngine;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Component chính quản lý hoạt động của AMR, tích hợp MQTT, di chuyển, trực quan hóa, và thực hiện hành động.
/// </summary>
public class AMR : MonoBehaviour
{
    /// <summary>
    /// Serialized fields below appear under this heading in the Inspector. Values saved with the
    /// scene or prefab replace these initializers, so the numbers written here are only the
    /// defaults for a freshly added component, and Start reads whatever the Inspector holds at that
    /// moment.
    /// </summary>
    [Header("Settings")]
    [SerializeField] private float defaultSpeed = 1f; // Tốc độ mặc định
    /// <summary>
    /// Number of sample points per trajectory. The same value is passed to both PathVisualizer and
    /// PathMover in Start, so the drawn path and the driven path are sampled alike, and changing it
    /// affects both. Changes made after Start have no effect, because each helper received the
    /// number once.
    /// </summary>
    [SerializeField] private int trajectoryResolution = 50; // Số điểm lấy mẫu trên trajectory
    /// <summary>
    /// Broker host handed to MqttClientManager together with the port and credentials when Start
    /// constructs it. The manager is built only once, so editing this field at runtime does not
    /// reconnect anywhere.
    /// </summary>
    [SerializeField] private string mqttBroker = "10.70.21.5"; // Địa chỉ MQTT broker
    /// <summary>
    /// Broker port passed unchanged to MqttClientManager. Like the other connection settings, it is
    /// read only when Start builds the manager.
    /// </summary>
    [SerializeField] private int mqttPort = 1885; // Cổng MQTT broker
    /// <summary>
    /// Paired with mqttPassword when MqttClientManager is constructed. Both are read once, in
    /// Start.
    /// </summary>
    [SerializeField] private string mqttUsername = "mqtt-user"; // Tên đăng nhập MQTT
    /// <summary>
    /// Stored as a serialized string, so whatever is typed into the Inspector is saved with the
    /// scene or prefab data. Only MqttClientManager receives it.
    /// </summary>
    [SerializeField] private string mqttPassword = "<MQTT_PASSWORD>"; // Mật khẩu MQTT
    /// <summary>
    /// Vehicle identity. Update compares each incoming order's serialNumber against it and drops
    /// any order that does not match. It is also given to OrderProcessor, ActionStateSender and
    /// VisualizationSender, so outgoing messages are built with the same identity that incoming
    /// orders are filtered by.
    /// </summary>
    [SerializeField] private string agvId = "tls"; // ID của AMR
    /// <summary>
    /// Client identifier for the MQTT session. It is kept as a separate field from agvId, so the
    /// connection name can be changed without affecting order filtering or the identity used in
    /// messages.
    /// </summary>
    [SerializeField] private string mqttClientId = "tls"; // ID khách hàng MQTT
    /// <summary>
    /// Minimum number of seconds between visualization/state publishes, compared against Time.time
    /// in Update. At 0.1 and a steady 60 frames per second (about 0.0167 s per frame), a publish
    /// happens roughly every sixth frame.
    /// </summary>
    [SerializeField] private float visualizationUpdateInterval = 0.1f; // Tần suất gửi visualization
    /// <summary>
    /// Passed with nodeMaterial into PathVisualizer in Start. Assigning a different material to
    /// this field later does not change what the visualizer already received.
    /// </summary>
    [SerializeField] private Material lineMaterial; // Vật liệu cho LineRenderer
    /// <summary>
    /// Handed to PathVisualizer alongside lineMaterial. It is read only when Start builds the
    /// visualizer.
    /// </summary>
    [SerializeField] private Material nodeMaterial; // Vật liệu cho các node
    /// <summary>
    /// Radius used in two places: ActionExecutor receives it in Start for its pallet check, and
    /// OnDrawGizmos draws a wire sphere of this size. Inspector edits made after Start change the
    /// gizmo but not the value the executor already holds.
    /// </summary>
    [SerializeField] private float checkPalletRadius = 2f; // Bán kính SphereCast
    /// <summary>
    /// Signed distance along transform.right. With the default -1.5, the gizmo endpoint sits 1.5
    /// units toward the transform's left side. ActionExecutor receives the same number in Start.
    /// </summary>
    [SerializeField] private float checkPalletMaxDistance = -1.5f; // Khoảng cách tối đa
    /// <summary>
    /// Layer mask for the pallet check, passed to ActionExecutor. Each bit of a LayerMask enables
    /// one layer, so the default value 1 selects layer 0 only.
    /// </summary>
    [SerializeField] private LayerMask checkPalletTargetMask = 1; // Layer của pallet
    /// <summary>
    /// Gates the gizmo drawing in OnDrawGizmos and is also passed to ActionExecutor in Start.
    /// Flipping it at runtime therefore shows or hides the gizmos but does not change the
    /// executor's copy.
    /// </summary>
    [SerializeField] private bool isDebuggingPalletCheck = false; // Bật tắt debug
    /// <summary>
    /// Raw order JSON strings waiting for Update. The same queue instance is handed to
    /// MqttClientManager's constructor, and ConcurrentQueue allows it to be filled from another
    /// thread while Update dequeues on the main thread.
    /// </summary>
    private readonly ConcurrentQueue<string> jsonQueue = new ConcurrentQueue<string>();
    /// <summary>
    /// Raw instant-action JSON strings, shared with MqttClientManager in the same way as the order
    /// queue. Update empties this queue completely every frame, whereas orders are capped per
    /// frame.
    /// </summary>
    private readonly ConcurrentQueue<string> instantActionQueue = new ConcurrentQueue<string>();
    /// <summary>
    /// Still empty when Start passes it by value to OrderProcessor, ActionStateSender and
    /// VisualizationSender. It is overwritten at the end of every Update from
    /// OrderProcessor.CurrentMapId, and reassigning the field does not change the strings those
    /// helpers already received.
    /// </summary>
    private string currentMapId = ""; // Cập nhật động từ JSON order
    /// <summary>
    /// Topic name given both to MqttClientManager and to ActionStateSender.
    /// </summary>
    private readonly string instantActionsTopic = "instantActions";
    /// <summary>
    /// Serves both as the order topic given to MqttClientManager and as the publish target in
    /// SendSampleOrdersToTopic, so sample orders go out under the same name the manager is
    /// configured with for orders.
    /// </summary>
    private readonly string orderTopic = "order";
    /// <summary>
    /// Only VisualizationSender receives this topic name.
    /// </summary>
    private readonly string visualizationTopic = "visualization";
    /// <summary>
    /// Given to both ActionStateSender and VisualizationSender. Update calls
    /// VisualizationSender.SendState on the visualization interval.
    /// </summary>
    private readonly string stateTopic = "state"; // Topic cho state

    /// <summary>
    /// Created once in Start. ActionStateSender and VisualizationSender receive it for publishing,
    /// SendSampleOrdersToTopic publishes through it directly, and OnDestroy stops it.
    /// </summary>
    private MqttClientManager mqttClientManager;
    /// <summary>
    /// Created first in Start, because OrderProcessor takes it as a constructor argument. OnDestroy
    /// clears its path after the MQTT client has stopped.
    /// </summary>
    private PathVisualizer pathVisualizer;
    /// <summary>
    /// Shared by OrderProcessor, ActionStateSender and VisualizationSender. Update reads IsMoving
    /// to decide whether yaw changes are forwarded and whether velocities are measured or forced to
    /// zero.
    /// </summary>
    private PathMover pathMover;
    /// <summary>
    /// Can only be built after actionStateSender, which is its constructor argument. It reaches
    /// pathMover afterwards through SetActionExecutor.
    /// </summary>
    private ActionExecutor actionExecutor;
    /// <summary>
    /// Receives this component's velocities every frame and is asked to publish visualization and
    /// state on the interval.
    /// </summary>
    private VisualizationSender visualizationSender;
    /// <summary>
    /// Every instant-action string dequeued in Update is passed to this object.
    /// </summary>
    private ActionStateSender actionStateSender;
    /// <summary>
    /// Receives the raw JSON of every order that passes the serialNumber check, and supplies
    /// CurrentMapId back to this component each frame.
    /// </summary>
    private OrderProcessor orderProcessor;
    /// <summary>
    /// Fetched with GetComponent in Start. If it is absent, an error is logged, but null is still
    /// passed on to ActionStateSender and ActionExecutor.
    /// </summary>
    private AnimationControllerAPM animationController;

    /// <summary>
    /// Position recorded at the previous moving frame. UpdateVelocity subtracts it from the current
    /// position and refreshes it only while PathMover reports movement.
    /// </summary>
    private Vector3 lastPosition;
    /// <summary>
    /// Rotation counterpart of lastPosition, used for the angle and direction of the per-frame
    /// turn, and refreshed under the same moving-only rule.
    /// </summary>
    private Quaternion lastRotation;
    /// <summary>
    /// Linear velocity in units per second, computed from transform displacement. It is forced to
    /// zero whenever PathMover is not moving, and is handed to VisualizationSender every frame.
    /// </summary>
    private Vector3 velocity;
    /// <summary>
    /// Signed turn rate in radians per second, taken from the rotation between frames. It is zero
    /// while stopped; the sign convention is set in UpdateVelocity.
    /// </summary>
    private float angularVelocity;
    /// <summary>
    /// Time.time of the last visualization/state publish. Update compares against it and resets it
    /// to the current frame time after each publish.
    /// </summary>
    private float lastVisualizationTime;
    /// <summary>
    /// Last yaw in degrees that was forwarded to PathMover. It changes only when Update forwards a
    /// new value, which happens during motion when the change exceeds 0.01 degrees.
    /// </summary>
    private float lastEulerY;
    /// <summary>
    /// Set by OnDestroy and read by the sample publishing loop before each publish. This lets the
    /// loop end without any other cancellation mechanism.
    /// </summary>
    private bool isDestroyed; // Dừng vòng gửi order mẫu khi component bị hủy

    /// <summary>
    /// Unity calls Start before the first Update of this component. Everything up to the first
    /// await runs synchronously, so every helper object exists before Update first runs, even if
    /// the MQTT connection is still pending. The final await keeps this method suspended for the
    /// whole sample publishing run, while Update continues independently each frame.
    /// </summary>
    private async void Start()
    {
        // Khởi tạo AnimationControllerAPM
        animationController = GetComponent<AnimationControllerAPM>();
        // A missing animation component is reported but is not fatal: Start continues, and the
        // null reference is passed into the constructors below.
        if (animationController == null)
        {
            Debug.LogError("AnimationControllerAPM không được tìm thấy trên GameObject!");
        }

        // Khởi tạo pathVisualizer với materials
        pathVisualizer = new PathVisualizer(lineMaterial, nodeMaterial, transform, trajectoryResolution);

        // Khởi tạo các thành phần
        mqttClientManager = new MqttClientManager(mqttBroker, mqttPort, mqttUsername, mqttPassword,
                                                  mqttClientId, orderTopic, instantActionsTopic, jsonQueue, instantActionQueue);
        // PathMover receives this MonoBehaviour, the transform, defaultSpeed and
        // trajectoryResolution. It must exist before OrderProcessor, ActionStateSender and
        // VisualizationSender, which all take it as an argument.
        pathMover = new PathMover(transform, this, defaultSpeed, trajectoryResolution);
        // OrderProcessor gets both the visualizer and the mover, so an order handed to it from
        // Update can draw its path and drive along it. currentMapId is still the empty initial
        // string at this point.
        orderProcessor = new OrderProcessor(pathVisualizer, pathMover, transform, currentMapId, agvId);
        // Depends on the MQTT manager, OrderProcessor, the animation controller and PathMover, so
        // all of them must already be built. Update calls this object for every instant action.
        actionStateSender = new ActionStateSender(mqttClientManager, orderProcessor, animationController,
                                                  stateTopic, instantActionsTopic, agvId, currentMapId, pathMover);
        // ActionExecutor needs actionStateSender, which in turn needs pathMover, so pathMover
        // could not take the executor in its own constructor. The pallet-check settings and the
        // debug flag are copied into the executor here.
        actionExecutor = new ActionExecutor(this, animationController, actionStateSender, transform, 0.5f,
                                            checkPalletRadius, checkPalletMaxDistance, checkPalletTargetMask,
                                            isDebuggingPalletCheck);

        // Cập nhật pathMover với actionExecutor
        pathMover.SetActionExecutor(actionExecutor);
        // Depends on the manager, OrderProcessor and PathMover but not on the executor. It has to
        // exist before the first Update, which calls SetVelocity on it every frame.
        visualizationSender = new VisualizationSender(mqttClientManager, transform, orderProcessor,
                                                      visualizationTopic, stateTopic,
                                                      agvId, currentMapId, pathMover);

        // Kết nối MQTT
        await mqttClientManager.InitializeAsync();

        // Khởi tạo vị trí và trạng thái ban đầu
        lastPosition = transform.position;
        // Together with lastPosition just above, these baselines are set only after
        // InitializeAsync completes. Frames that run during the connection await still hold the
        // default struct values, so a moving frame in that window would measure its delta against
        // Vector3.zero and an all-zero quaternion.
        lastRotation = transform.rotation;
        // Seeds the yaw baseline, so Update forwards to PathMover only yaw changes made after this
        // point.
        lastEulerY = transform.eulerAngles.y;
        // Starts the publish timer. Before this assignment the field is 0, so frames during the
        // connection await publish as soon as Time.time reaches the interval.
        lastVisualizationTime = Time.time;

        //Đẩy 50000 lần order cho AGV
        await SendSampleOrdersToTopic();
    }

    /// <summary>
    /// Sets the stop flag, then awaits stopping the MQTT client, then clears the drawn path.
    /// Because the method is async void, Unity does not wait for it, and ClearPath runs only once
    /// the stop task has finished.
    /// </summary>
    private async void OnDestroy()
    {
        // Must come before the await below. The sample loop checks this flag before every publish,
        // so it stops after at most the publish and one-second delay already in progress.
        isDestroyed = true;
        // ClearPath below runs only after this task completes, and it resumes on the Unity main
        // thread through Unity's synchronization context.
        await mqttClientManager.StopAsync();
        pathVisualizer.ClearPath();
    }

    /// <summary>
    /// Steps run in a fixed order each frame: all instant actions first, then up to two accepted
    /// orders, then the yaw sync, velocity measurement, the interval publish, and finally the map
    /// id sync. An instant action and an order that arrive in the same frame are therefore handled
    /// action first.
    /// </summary>
    private void Update()
    {
        // Xử lý instantAction từ instantActionQueue
        while (instantActionQueue.TryDequeue(out string instantActionJson))
        {
            // There is no per-frame cap here. Every instant action queued since the previous frame
            // is processed before any order is looked at.
            actionStateSender.ProcessInstantActionJson(instantActionJson);
        }

        // Xử lý JSON từ jsonQueue
        int maxOrdersPerFrame = 2;
        // Counts only orders accepted for this vehicle. With maxOrdersPerFrame set to 2, at most
        // two orders reach OrderProcessor in one frame, and the rest stay queued for later frames.
        int orderCount = 0;
        // The cap is tested before TryDequeue, so once two orders are accepted no further string
        // is removed and dropped. Mismatched or unparsable entries do not raise orderCount. For
        // example, with the queue [malformed, other vehicle, A, B, C], this frame logs two
        // messages and processes A and B, and C waits for the next frame.
        while (orderCount < maxOrdersPerFrame && jsonQueue.TryDequeue(out string json))
        {
            // Covers both the parse and the OrderProcessor call. Any exception is logged and the
            // loop moves on, and the failing entry is not retried because it has already been
            // dequeued.
            try
            {
                // Parsed only to read SerialNumber. The original string, not this object, goes to
                // OrderProcessor, so members that OrderData does not map are still delivered. JSON
                // text "null" yields null here, and reading SerialNumber then throws into the
                // catch.
                OrderData orderData = JsonConvert.DeserializeObject<OrderData>(json);
                // Ordinal, case-sensitive string equality, so the match must be exact: "A" and "a"
                // do not match. An order without a serialNumber member leaves the property at its
                // default, and comparing it with a non-null agvId fails the check.
                if (orderData.SerialNumber == agvId)
                {
                    // Receives the raw JSON exactly as it was dequeued.
                    orderProcessor.ProcessOrderJson(json);
                    // Incremented only after ProcessOrderJson returns. If that call throws, the
                    // entry does not count toward the per-frame cap.
                    orderCount++;
                }
                else
                {
                    // Logged once per skipped order. The skipped order is not re-queued.
                    Debug.LogWarning($"Bỏ qua JSON order vì serialNumber ({orderData.SerialNumber}) không khớp với agvId ({agvId}).");
                }
            }
            catch (System.Exception e)
            {
                // Only the message text is logged. The entry is discarded, and the loop continues
                // with the next queued string.
                Debug.LogError($"Lỗi khi kiểm tra serialNumber trong JSON order: {e.Message}");
            }
        }

        // Kiểm tra thay đổi eulerAngles.y
        float currentEulerY = transform.eulerAngles.y;
        // eulerAngles.y lies in [0, 360). A step across the wrap, such as 359.9 to 0.1, gives an
        // absolute difference of 359.8, which is above the threshold and is forwarded. Yaw changes
        // made while stopped are not forwarded, and because lastEulerY stays put, the first moving
        // frame forwards the whole accumulated change.
        if (pathMover.IsMoving && Mathf.Abs(currentEulerY - lastEulerY) > 0.01f)
        {
            // Passes the degree value exactly as read from eulerAngles, in the 0 to 360 range.
            pathMover.UpdateVdaThetaFromUnity(currentEulerY);
            // The baseline moves only when a change is forwarded, so slow drift accumulates
            // against the old baseline. At 0.004 degrees per frame, the third frame reaches 0.012
            // and triggers a forward.
            lastEulerY = currentEulerY;
        }

        // Cập nhật vận tốc
        UpdateVelocity();

        // Gửi thông tin đến VisualizationSender
        visualizationSender.SetVelocity(velocity, angularVelocity);

        // Gửi visualization và state theo tần suất
        if (Time.time - lastVisualizationTime >= visualizationUpdateInterval)
        {
            // Runs on the first frame at or after the interval, not exactly on it. With
            // 0.03-second frames and a 0.1 interval, frames land at 0.03, 0.06, 0.09 and 0.12, so
            // publishing happens every fourth frame.
            visualizationSender.SendVisualization();
            // State is sent in the same tick, right after visualization, so both messages use the
            // velocities set via SetVelocity earlier in this frame.
            visualizationSender.SendState();
            // The timer resets to the current frame time rather than adding the interval, so
            // overshoot is not carried forward. In the example above, publishes stay 0.12 seconds
            // apart and never catch up to a 0.1 cadence.
            lastVisualizationTime = Time.time;
        }

        // Đồng bộ currentMapId từ OrderProcessor
        currentMapId = orderProcessor.CurrentMapId;
    }

    /// <summary>
    /// Measures motion from the transform itself rather than asking PathMover, so any movement of
    /// this transform during a moving frame is reflected. Results are stored in fields that Update
    /// passes to VisualizationSender.
    /// </summary>
    private void UpdateVelocity()
    {
        // While stopped, both values are zeroed and the baselines are left untouched. The first
        // moving frame afterwards therefore measures the change since the last moving frame, not
        // since the previous frame.
        if (!pathMover.IsMoving)
        {
            velocity = Vector3.zero;
            angularVelocity = 0;
            // Returning here skips the baseline refresh below. That is what keeps the stale
            // baselines described above.
            return;
        }

        // Tính vận tốc tuyến tính
        Vector3 deltaPosition = transform.position - lastPosition;
        // Full 3D displacement divided by frame time. For example, moving 0.01 units in a
        // 0.02-second frame gives 0.5 units per second along that displacement.
        velocity = deltaPosition / Time.deltaTime;

        // Tính vận tốc góc
        float angle = Quaternion.Angle(transform.rotation, lastRotation);
        // Quaternion.Angle is unsigned, between 0 and 180 degrees. It is converted to radians per
        // second and stored as negative, and the check below decides whether to flip it. For
        // example, 1 degree in 0.02 seconds is about 0.01745 / 0.02 ≈ 0.873, stored as -0.873.
        angularVelocity = -(angle * Mathf.Deg2Rad) / Time.deltaTime;
        // Chiều quay theo thành phần y của phép quay từ lastRotation; Dot < 0 khi hai quaternion ở hai bán cầu đối nhau
        if ((transform.rotation * Quaternion.Inverse(lastRotation)).y * Quaternion.Dot(transform.rotation, lastRotation) < 0)
        {
            // After hemisphere correction, a positive y component means a turn about +Y. In
            // Unity's left-handed, Y-up frame that is clockwise seen from above, and it keeps the
            // negative value. Counter-clockwise turns are flipped to positive. A product of
            // exactly zero also keeps the negative sign.
            angularVelocity = -angularVelocity;
        }

        // Baselines are refreshed only after both rates are computed, so the next moving frame
        // measures exactly one frame of change.
        lastPosition = transform.position;
        lastRotation = transform.rotation;
    }

    /// <summary>
    /// Editor callback that draws for this object on every Scene view repaint, selected or not. It
    /// draws nothing unless the debug flag is set.
    /// </summary>
    private void OnDrawGizmos()
    {
        // With the flag off, nothing is drawn at all, not even the line.
        if (!isDebuggingPalletCheck) return;

        // The shape starts at the transform's pivot with no offset.
        Vector3 origin = transform.position;
        // The visible direction also depends on the sign of checkPalletMaxDistance, which scales
        // this vector in the next step.
        Vector3 direction = transform.right; // Hướng bên phải
        // With the default -1.5, the endpoint lies 1.5 units along -transform.right, which is the
        // left side of the transform.
        Vector3 endPoint = origin + direction * checkPalletMaxDistance;

        // Vẽ tia
        Gizmos.color = Color.green;
        // The line spans the full signed distance from the pivot to the endpoint.
        Gizmos.DrawLine(origin, endPoint);

        // Vẽ sphere ở điểm cuối
        Gizmos.color = new Color(0, 1, 0, 0.5f);
        // Semi-transparent wire sphere at the endpoint. With the defaults, the radius of 2 exceeds
        // the line length of 1.5, so the sphere also encloses the pivot.
        Gizmos.DrawWireSphere(endPoint, checkPalletRadius);
    }
    /// <summary>
    /// Parses a fixed JSON array of orders once, then publishes each order as its own message,
    /// waiting one second after every publish, for 50000 passes over the list. Start awaits this
    /// method, but Unity does not wait for Start, so Update keeps running throughout. The stop flag
    /// is checked before every publish.
    /// </summary>
    private async System.Threading.Tasks.Task SendSampleOrdersToTopic()
    {
        // A single try surrounds the whole method. A parse failure or any publish exception ends
        // every remaining pass and is logged once.
        try
        {
            // Verbatim string in which doubled quotes stand for single quotes. It holds an array
            // of orders, each with header fields, a nodes list carrying positions, mapId and
            // optional actions, and an edges list linking nodes by startNodeId and endNodeId. Each
            // trajectory's knot vector length equals control points plus degree plus one: degree 1
            // uses [0,0,1,1] with two points (2+1+1=4), and degree 2 uses [0,0,0,1,1,1] with three
            // points (3+2+1=6). Action parameter values are strings.
            string json = @"[
  {
    ""headerId"": 1,
    ""timestamp"": ""2025-07-03T14:40:18.707Z"",
    ""version"": ""0.0.1"",
    ""manufacturer"": ""bradaVik"",
    ""serialNumber"": ""APM-S"",
    ""orderId"": ""67c76871-c756-4bfe-933c-65c29f83c22d"",
    ""orderUpdateId"": 1,
    ""zoneSetId"": ""gara"",
    ""nodes"": [
      {
        ""nodeId"": ""a2710a90-42c2-49ca-abb7-08dda49d01ac"",
        ""sequenceId"": 0,
        ""nodeDescription"": ""n0"",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 23.120894220924182,
          ""y"": 19.3204986573568,
          ""theta"": -0.031443178442470264,
          ""allowedDeviationXY"": 1,
          ""allowedDeviationTheta"": 1,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""1cbe292a-95e2-44f7-abb8-08dda49d01ac"",
        ""sequenceId"": 1,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 26.18364637390153,
          ""y"": 19.224164245033677,
          ""theta"": -0.031443178442470264,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""72f63ac5-92fc-4978-ab8b-08dda49d01ac"",
        ""sequenceId"": 2,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 27.711539097215724,
          ""y"": 20.862285299929987,
          ""theta"": 1.5702905359806254,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""aba8dcff-db79-46c6-ab85-08dda49d01ac"",
        ""sequenceId"": 3,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 27.675320297804873,
          ""y"": 23.709082933622714,
          ""theta"": 1.583518286718516,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""394bdd00-b812-46b1-ab84-08dda49d01ac"",
        ""sequenceId"": 4,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 25.107417704282078,
          ""y"": 22.174309893941782,
          ""theta"": -0.02063558076795747,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": [
          {
            ""actionType"": ""startInPallet"",
            ""actionId"": ""e9f94ea7-a9af-40a9-b9e4-d70af9d0ed0e"",
            ""actionDescription"": ""Đi vào lấy pallet"",
            ""blockingType"": ""NONE"",
            ""actionParameters"": [
              {
                ""key"": ""X"",
                ""value"": ""23.313155705432614""
              },
              {
                ""key"": ""Y"",
                ""value"": ""22.211340788741143""
              },
              {
                ""key"": ""Theta"",
                ""value"": ""-0.02063558076795747""
              }
            ]
          },
          {
            ""actionType"": ""pick"",
            ""actionId"": ""bdacd8f0-5c21-40ea-a11e-1cd708ca8655"",
            ""actionDescription"": ""Nâng Pallet"",
            ""blockingType"": ""NONE"",
            ""actionParameters"": []
          }
        ]
      }
    ],
    ""edges"": [
      {
        ""edgeId"": ""e98fb3ad-0891-4c83-313b-08dda49d01b1"",
        ""sequenceId"": 0,
        ""edgeDescription"": ""n0 - "",
        ""released"": true,
        ""startNodeId"": ""a2710a90-42c2-49ca-abb7-08dda49d01ac"",
        ""endNodeId"": ""1cbe292a-95e2-44f7-abb8-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 23.120894220924182,
              ""y"": 19.3204986573568,
              ""weight"": 1
            },
            {
              ""x"": 26.18364637390153,
              ""y"": 19.224164245033677,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""51e945e2-33d5-447a-313c-08dda49d01b1"",
        ""sequenceId"": 1,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""1cbe292a-95e2-44f7-abb8-08dda49d01ac"",
        ""endNodeId"": ""72f63ac5-92fc-4978-ab8b-08dda49d01ac"",
        ""maxSpeed"": 0.3,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 2,
          ""knotVector"": [0, 0, 0, 1, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 26.18364637390153,
              ""y"": 19.224164245033677,
              ""weight"": 1
            },
            {
              ""x"": 27.7955828977704,
              ""y"": 19.294249545383444,
              ""weight"": 1
            },
            {
              ""x"": 27.711539097215724,
              ""y"": 20.862285299929987,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""2e0fac38-e11f-44f4-311d-08dda49d01b1"",
        ""sequenceId"": 2,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""72f63ac5-92fc-4978-ab8b-08dda49d01ac"",
        ""endNodeId"": ""aba8dcff-db79-46c6-ab85-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 27.711539097215724,
              ""y"": 20.862285299929987,
              ""weight"": 1
            },
            {
              ""x"": 27.675320297804873,
              ""y"": 23.709082933622714,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""7ca48903-20ca-4e82-3147-08dda49d01b1"",
        ""sequenceId"": 3,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""aba8dcff-db79-46c6-ab85-08dda49d01ac"",
        ""endNodeId"": ""394bdd00-b812-46b1-ab84-08dda49d01ac"",
        ""maxSpeed"": 0.3,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 2,
          ""knotVector"": [0, 0, 0, 1, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 27.675320297804873,
              ""y"": 23.709082933622714,
              ""weight"": 1
            },
            {
              ""x"": 27.79062778338944,
              ""y"": 21.938817313852265,
              ""weight"": 1
            },
            {
              ""x"": 25.107417704282078,
              ""y"": 22.174309893941782,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      }
    ]
  },
  {
    ""headerId"": 1,
    ""timestamp"": ""2025-07-03T15:01:59.552Z"",
    ""version"": ""0.0.1"",
    ""manufacturer"": ""bradaVik"",
    ""serialNumber"": ""APM-S"",
    ""orderId"": ""1ef428b1-0a00-4456-8329-4aba48574e91"",
    ""orderUpdateId"": 1,
    ""zoneSetId"": ""gara"",
    ""nodes"": [
      {
        ""nodeId"": ""a9431a42-856f-4d94-aba5-08dda49d01ac"",
        ""sequenceId"": 0,
        ""nodeDescription"": ""n2"",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 23.313155705432614,
          ""y"": 22.211340788741143,
          ""theta"": -0.02063558076795747,
          ""allowedDeviationXY"": 1,
          ""allowedDeviationTheta"": 1,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""394bdd00-b812-46b1-ab84-08dda49d01ac"",
        ""sequenceId"": 1,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 25.107417704282078,
          ""y"": 22.174309893941782,
          ""theta"": -0.02063558076795747,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""5663ba7f-2cfb-4293-ab83-08dda49d01ac"",
        ""sequenceId"": 2,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 29.111232558278754,
          ""y"": 22.11122426375505,
          ""theta"": -0.015755076756597753,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""878e1e1e-3f21-4cde-ab82-08dda49d01ac"",
        ""sequenceId"": 3,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 33.932659500410224,
          ""y"": 22.186945461411323,
          ""theta"": 0.01570385155759227,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""00e73a7e-4d35-47ce-ab80-08dda49d01ac"",
        ""sequenceId"": 4,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 37.54021962520652,
          ""y"": 22.18007391831647,
          ""theta"": -0.0019047596012007814,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""f33fc2e6-1d10-465c-ab9f-08dda49d01ac"",
        ""sequenceId"": 5,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 40.93970521804567,
          ""y"": 22.180888380569,
          ""theta"": 0.00023958396489856407,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""58f7c5f8-3ed9-4cae-aba9-08dda49d01ac"",
        ""sequenceId"": 6,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 44.738330882268706,
          ""y"": 22.09243130307017,
          ""theta"": -0.02328239248492912,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""b94661af-7dfa-4e4c-aba0-08dda49d01ac"",
        ""sequenceId"": 7,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 43.3,
          ""y"": 20.691455427989798,
          ""theta"": 1.5207868509781195,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""6134c694-c253-4339-aba1-08dda49d01ac"",
        ""sequenceId"": 8,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 43.3,
          ""y"": 19.16757206752987,
          ""theta"": 1.5707963267948966,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""c3332b49-f43d-4d19-aba2-08dda49d01ac"",
        ""sequenceId"": 9,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 43.3,
          ""y"": 17.69020550854048,
          ""theta"": 1.5707963267948966,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": [
          {
            ""actionType"": ""drop"",
            ""actionId"": ""5c1b5082-d36b-4972-8ed3-90fb6c1866c5"",
            ""actionDescription"": ""Hạ Pallet"",
            ""blockingType"": ""NONE"",
            ""actionParameters"": []
          }
        ]
      }
    ],
    ""edges"": [
      {
        ""edgeId"": ""2f1bb5cc-693a-4103-3123-08dda49d01b1"",
        ""sequenceId"": 0,
        ""edgeDescription"": ""n2 - "",
        ""released"": true,
        ""startNodeId"": ""a9431a42-856f-4d94-aba5-08dda49d01ac"",
        ""endNodeId"": ""394bdd00-b812-46b1-ab84-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 23.313155705432614,
              ""y"": 22.211340788741143,
              ""weight"": 1
            },
            {
              ""x"": 25.107417704282078,
              ""y"": 22.174309893941782,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""3b66b03a-aacc-44cd-3141-08dda49d01b1"",
        ""sequenceId"": 1,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""394bdd00-b812-46b1-ab84-08dda49d01ac"",
        ""endNodeId"": ""5663ba7f-2cfb-4293-ab83-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 25.107417704282078,
              ""y"": 22.174309893941782,
              ""weight"": 1
            },
            {
              ""x"": 29.111232558278754,
              ""y"": 22.11122426375505,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""1913d7b9-a8f9-49e0-30fa-08dda49d01b1"",
        ""sequenceId"": 2,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""5663ba7f-2cfb-4293-ab83-08dda49d01ac"",
        ""endNodeId"": ""878e1e1e-3f21-4cde-ab82-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 29.111232558278754,
              ""y"": 22.11122426375505,
              ""weight"": 1
            },
            {
              ""x"": 33.932659500410224,
              ""y"": 22.186945461411323,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""b7a0a033-4c1a-4835-3128-08dda49d01b1"",
        ""sequenceId"": 3,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""878e1e1e-3f21-4cde-ab82-08dda49d01ac"",
        ""endNodeId"": ""00e73a7e-4d35-47ce-ab80-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 33.932659500410224,
              ""y"": 22.186945461411323,
              ""weight"": 1
            },
            {
              ""x"": 37.54021962520652,
              ""y"": 22.18007391831647,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""978dd718-6dc1-41ab-3116-08dda49d01b1"",
        ""sequenceId"": 4,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""00e73a7e-4d35-47ce-ab80-08dda49d01ac"",
        ""endNodeId"": ""f33fc2e6-1d10-465c-ab9f-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 37.54021962520652,
              ""y"": 22.18007391831647,
              ""weight"": 1
            },
            {
              ""x"": 40.93970521804567,
              ""y"": 22.180888380569,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""b724d7d8-48e4-47a3-312e-08dda49d01b1"",
        ""sequenceId"": 5,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""f33fc2e6-1d10-465c-ab9f-08dda49d01ac"",
        ""endNodeId"": ""58f7c5f8-3ed9-4cae-aba9-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 40.93970521804567,
              ""y"": 22.180888380569,
              ""weight"": 1
            },
            {
              ""x"": 44.738330882268706,
              ""y"": 22.09243130307017,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""a2940692-093c-47e3-312d-08dda49d01b1"",
        ""sequenceId"": 6,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""58f7c5f8-3ed9-4cae-aba9-08dda49d01ac"",
        ""endNodeId"": ""b94661af-7dfa-4e4c-aba0-08dda49d01ac"",
        ""maxSpeed"": 0.3,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 2,
          ""knotVector"": [0, 0, 0, 1, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 44.738330882268706,
              ""y"": 22.09243130307017,
              ""weight"": 1
            },
            {
              ""x"": 43.29614429828998,
              ""y"": 22.133098641996778,
              ""weight"": 1
            },
            {
              ""x"": 43.3,
              ""y"": 20.691455427989798,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""9448db24-4772-40c3-3118-08dda49d01b1"",
        ""sequenceId"": 7,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""b94661af-7dfa-4e4c-aba0-08dda49d01ac"",
        ""endNodeId"": ""6134c694-c253-4339-aba1-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 43.3,
              ""y"": 20.691455427989798,
              ""weight"": 1
            },
            {
              ""x"": 43.3,
              ""y"": 19.16757206752987,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""1a729dd8-d303-4f3f-3119-08dda49d01b1"",
        ""sequenceId"": 8,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""6134c694-c253-4339-aba1-08dda49d01ac"",
        ""endNodeId"": ""c3332b49-f43d-4d19-aba2-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 43.3,
              ""y"": 19.16757206752987,
              ""weight"": 1
            },
            {
              ""x"": 43.3,
              ""y"": 17.69020550854048,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      }
    ]
  },
  {
    ""headerId"": 1,
    ""timestamp"": ""2025-07-03T15:04:51.394Z"",
    ""version"": ""0.0.1"",
    ""manufacturer"": ""bradaVik"",
    ""serialNumber"": ""APM-S"",
    ""orderId"": ""c5b3ac24-6d27-4609-b130-1425b516f70e"",
    ""orderUpdateId"": 1,
    ""zoneSetId"": ""gara"",
    ""nodes"": [
      {
        ""nodeId"": ""c3332b49-f43d-4d19-aba2-08dda49d01ac"",
        ""sequenceId"": 0,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 43.3,
          ""y"": 17.69020550854048,
          ""theta"": 1.5707963267948966,
          ""allowedDeviationXY"": 1,
          ""allowedDeviationTheta"": 1,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""6134c694-c253-4339-aba1-08dda49d01ac"",
        ""sequenceId"": 1,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 43.3,
          ""y"": 19.16757206752987,
          ""theta"": 1.5707963267948966,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""b94661af-7dfa-4e4c-aba0-08dda49d01ac"",
        ""sequenceId"": 2,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 43.3,
          ""y"": 20.691455427989798,
          ""theta"": 1.5707963267948966,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""f33fc2e6-1d10-465c-ab9f-08dda49d01ac"",
        ""sequenceId"": 3,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 40.93970521804567,
          ""y"": 22.180888380569,
          ""theta"": 3.1241605100940513,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""00e73a7e-4d35-47ce-ab80-08dda49d01ac"",
        ""sequenceId"": 4,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 37.54021962520652,
          ""y"": 22.18007391831647,
          ""theta"": -3.1413530696248944,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""878e1e1e-3f21-4cde-ab82-08dda49d01ac"",
        ""sequenceId"": 5,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 33.932659500410224,
          ""y"": 22.186945461411323,
          ""theta"": 3.1396878939885924,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""4201ced4-f559-4cea-ab81-08dda49d01ac"",
        ""sequenceId"": 6,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 35.64947083587606,
          ""y"": 23.19515160366112,
          ""theta"": -1.662938426991524,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""cadfd7cf-6b6c-45c6-ab8d-08dda49d01ac"",
        ""sequenceId"": 7,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 35.64361884594307,
          ""y"": 23.76864661709438,
          ""theta"": -1.5594331795306062,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": [
          {
            ""actionType"": ""startInPallet"",
            ""actionId"": ""a87148d4-e691-4298-8f3b-6ffa55de30bb"",
            ""actionDescription"": ""Đi vào lấy pallet"",
            ""blockingType"": ""NONE"",
            ""actionParameters"": [
              {
                ""key"": ""X"",
                ""value"": ""35.63191486607708""
              },
              {
                ""key"": ""Y"",
                ""value"": ""24.798596845301052""
              },
              {
                ""key"": ""Theta"",
                ""value"": ""-1.5594331795306062""
              }
            ]
          },
          {
            ""actionType"": ""pick"",
            ""actionId"": ""4f72244d-40e5-4e93-ac2b-f8625fec7f1f"",
            ""actionDescription"": ""Nâng Pallet"",
            ""blockingType"": ""NONE"",
            ""actionParameters"": []
          }
        ]
      }
    ],
    ""edges"": [
      {
        ""edgeId"": ""1a729dd8-d303-4f3f-3119-08dda49d01b1"",
        ""sequenceId"": 0,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""c3332b49-f43d-4d19-aba2-08dda49d01ac"",
        ""endNodeId"": ""6134c694-c253-4339-aba1-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 43.3,
              ""y"": 17.69020550854048,
              ""weight"": 1
            },
            {
              ""x"": 43.3,
              ""y"": 19.16757206752987,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""9448db24-4772-40c3-3118-08dda49d01b1"",
        ""sequenceId"": 1,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""6134c694-c253-4339-aba1-08dda49d01ac"",
        ""endNodeId"": ""b94661af-7dfa-4e4c-aba0-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 43.3,
              ""y"": 19.16757206752987,
              ""weight"": 1
            },
            {
              ""x"": 43.3,
              ""y"": 20.691455427989798,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""e27867c8-196a-4ad1-3117-08dda49d01b1"",
        ""sequenceId"": 2,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""b94661af-7dfa-4e4c-aba0-08dda49d01ac"",
        ""endNodeId"": ""f33fc2e6-1d10-465c-ab9f-08dda49d01ac"",
        ""maxSpeed"": 0.3,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 2,
          ""knotVector"": [0, 0, 0, 1, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 43.3,
              ""y"": 20.691455427989798,
              ""weight"": 1
            },
            {
              ""x"": 43.200001918432775,
              ""y"": 22.221942782913963,
              ""weight"": 1
            },
            {
              ""x"": 40.93970521804567,
              ""y"": 22.180888380569,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""978dd718-6dc1-41ab-3116-08dda49d01b1"",
        ""sequenceId"": 3,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""f33fc2e6-1d10-465c-ab9f-08dda49d01ac"",
        ""endNodeId"": ""00e73a7e-4d35-47ce-ab80-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 40.93970521804567,
              ""y"": 22.180888380569,
              ""weight"": 1
            },
            {
              ""x"": 37.54021962520652,
              ""y"": 22.18007391831647,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""b7a0a033-4c1a-4835-3128-08dda49d01b1"",
        ""sequenceId"": 4,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""00e73a7e-4d35-47ce-ab80-08dda49d01ac"",
        ""endNodeId"": ""878e1e1e-3f21-4cde-ab82-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 37.54021962520652,
              ""y"": 22.18007391831647,
              ""weight"": 1
            },
            {
              ""x"": 33.932659500410224,
              ""y"": 22.186945461411323,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""de30464f-eeaf-4289-313f-08dda49d01b1"",
        ""sequenceId"": 5,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""878e1e1e-3f21-4cde-ab82-08dda49d01ac"",
        ""endNodeId"": ""4201ced4-f559-4cea-ab81-08dda49d01ac"",
        ""maxSpeed"": 0.3,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 2,
          ""knotVector"": [0, 0, 0, 1, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 33.932659500410224,
              ""y"": 22.186945461411323,
              ""weight"": 1
            },
            {
              ""x"": 35.64860739030314,
              ""y"": 22.209626898105398,
              ""weight"": 1
            },
            {
              ""x"": 35.64947083587606,
              ""y"": 23.19515160366112,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""1daeceef-e735-4bc9-3104-08dda49d01b1"",
        ""sequenceId"": 6,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""4201ced4-f559-4cea-ab81-08dda49d01ac"",
        ""endNodeId"": ""cadfd7cf-6b6c-45c6-ab8d-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 35.64947083587606,
              ""y"": 23.19515160366112,
              ""weight"": 1
            },
            {
              ""x"": 35.64361884594307,
              ""y"": 23.76864661709438,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      }
    ]
  },
  {
    ""headerId"": 1,
    ""timestamp"": ""2025-07-03T15:08:48.828Z"",
    ""version"": ""0.0.1"",
    ""manufacturer"": ""bradaVik"",
    ""serialNumber"": ""APM-S"",
    ""orderId"": ""7207b39c-f5fb-4d75-8a7d-4d32ae205862"",
    ""orderUpdateId"": 1,
    ""zoneSetId"": ""gara"",
    ""nodes"": [
      {
        ""nodeId"": ""08f45320-a32f-41d0-ab8e-08dda49d01ac"",
        ""sequenceId"": 0,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 35.63191486607708,
          ""y"": 24.798596845301052,
          ""theta"": -1.5594331795306062,
          ""allowedDeviationXY"": 1,
          ""allowedDeviationTheta"": 1,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""cadfd7cf-6b6c-45c6-ab8d-08dda49d01ac"",
        ""sequenceId"": 1,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 35.64361884594307,
          ""y"": 23.76864661709438,
          ""theta"": -1.5594331795306062,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""4201ced4-f559-4cea-ab81-08dda49d01ac"",
        ""sequenceId"": 2,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 35.64947083587606,
          ""y"": 23.19515160366112,
          ""theta"": -1.5605925993009426,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""878e1e1e-3f21-4cde-ab82-08dda49d01ac"",
        ""sequenceId"": 3,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 33.932659500410224,
          ""y"": 22.186945461411323,
          ""theta"": -3.0981750566214337,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""5663ba7f-2cfb-4293-ab83-08dda49d01ac"",
        ""sequenceId"": 4,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 29.062668004027785,
          ""y"": 22.16346861737677,
          ""theta"": -3.1367719753211083,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""aba8dcff-db79-46c6-ab85-08dda49d01ac"",
        ""sequenceId"": 5,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 27.675320297804873,
          ""y"": 23.709082933622714,
          ""theta"": 1.6307508313736792,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""394bdd00-b812-46b1-ab84-08dda49d01ac"",
        ""sequenceId"": 6,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 25.107417704282078,
          ""y"": 22.174309893941782,
          ""theta"": -0.05311145191932493,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""a9431a42-856f-4d94-aba5-08dda49d01ac"",
        ""sequenceId"": 7,
        ""nodeDescription"": ""n2"",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 23.313155705432614,
          ""y"": 22.211340788741143,
          ""theta"": -0.02063558076795747,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": [
          {
            ""actionType"": ""drop"",
            ""actionId"": ""b649d107-eb85-4bbd-a2fa-628aae2c9f68"",
            ""actionDescription"": ""Hạ Pallet"",
            ""blockingType"": ""NONE"",
            ""actionParameters"": []
          }
        ]
      }
    ],
    ""edges"": [
      {
        ""edgeId"": ""4790a4f4-a7c3-48d5-3103-08dda49d01b1"",
        ""sequenceId"": 0,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""08f45320-a32f-41d0-ab8e-08dda49d01ac"",
        ""endNodeId"": ""cadfd7cf-6b6c-45c6-ab8d-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 35.63191486607708,
              ""y"": 24.798596845301052,
              ""weight"": 1
            },
            {
              ""x"": 35.64361884594307,
              ""y"": 23.76864661709438,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""1daeceef-e735-4bc9-3104-08dda49d01b1"",
        ""sequenceId"": 1,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""cadfd7cf-6b6c-45c6-ab8d-08dda49d01ac"",
        ""endNodeId"": ""4201ced4-f559-4cea-ab81-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 35.64361884594307,
              ""y"": 23.76864661709438,
              ""weight"": 1
            },
            {
              ""x"": 35.64947083587606,
              ""y"": 23.19515160366112,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""de30464f-eeaf-4289-313f-08dda49d01b1"",
        ""sequenceId"": 2,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""4201ced4-f559-4cea-ab81-08dda49d01ac"",
        ""endNodeId"": ""878e1e1e-3f21-4cde-ab82-08dda49d01ac"",
        ""maxSpeed"": 0.3,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 2,
          ""knotVector"": [0, 0, 0, 1, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 35.64947083587606,
              ""y"": 23.19515160366112,
              ""weight"": 1
            },
            {
              ""x"": 35.64860739030314,
              ""y"": 22.209626898105398,
              ""weight"": 1
            },
            {
              ""x"": 33.932659500410224,
              ""y"": 22.186945461411323,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""1913d7b9-a8f9-49e0-30fa-08dda49d01b1"",
        ""sequenceId"": 3,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""878e1e1e-3f21-4cde-ab82-08dda49d01ac"",
        ""endNodeId"": ""5663ba7f-2cfb-4293-ab83-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 33.932659500410224,
              ""y"": 22.186945461411323,
              ""weight"": 1
            },
            {
              ""x"": 29.062668004027785,
              ""y"": 22.16346861737677,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""084cad63-5e7f-45b4-3148-08dda49d01b1"",
        ""sequenceId"": 4,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""5663ba7f-2cfb-4293-ab83-08dda49d01ac"",
        ""endNodeId"": ""aba8dcff-db79-46c6-ab85-08dda49d01ac"",
        ""maxSpeed"": 0.3,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 2,
          ""knotVector"": [0, 0, 0, 1, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 29.062668004027785,
              ""y"": 22.16346861737677,
              ""weight"": 1
            },
            {
              ""x"": 27.696146541648126,
              ""y"": 22.16398395310929,
              ""weight"": 1
            },
            {
              ""x"": 27.675320297804873,
              ""y"": 23.709082933622714,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""7ca48903-20ca-4e82-3147-08dda49d01b1"",
        ""sequenceId"": 5,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""aba8dcff-db79-46c6-ab85-08dda49d01ac"",
        ""endNodeId"": ""394bdd00-b812-46b1-ab84-08dda49d01ac"",
        ""maxSpeed"": 0.3,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 2,
          ""knotVector"": [0, 0, 0, 1, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 27.675320297804873,
              ""y"": 23.709082933622714,
              ""weight"": 1
            },
            {
              ""x"": 27.79062778338944,
              ""y"": 21.938817313852265,
              ""weight"": 1
            },
            {
              ""x"": 25.107417704282078,
              ""y"": 22.174309893941782,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""2f1bb5cc-693a-4103-3123-08dda49d01b1"",
        ""sequenceId"": 6,
        ""edgeDescription"": "" - n2"",
        ""released"": true,
        ""startNodeId"": ""394bdd00-b812-46b1-ab84-08dda49d01ac"",
        ""endNodeId"": ""a9431a42-856f-4d94-aba5-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 25.107417704282078,
              ""y"": 22.174309893941782,
              ""weight"": 1
            },
            {
              ""x"": 23.313155705432614,
              ""y"": 22.211340788741143,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      }
    ]
  },
  {
    ""headerId"": 1,
    ""timestamp"": ""2025-07-03T15:10:26.827Z"",
    ""version"": ""0.0.1"",
    ""manufacturer"": ""bradaVik"",
    ""serialNumber"": ""APM-S"",
    ""orderId"": ""2ac367c5-1f33-4067-b977-03dea957dca3"",
    ""orderUpdateId"": 1,
    ""zoneSetId"": ""gara"",
    ""nodes"": [
      {
        ""nodeId"": ""a9431a42-856f-4d94-aba5-08dda49d01ac"",
        ""sequenceId"": 0,
        ""nodeDescription"": ""n2"",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 23.313155705432614,
          ""y"": 22.211340788741143,
          ""theta"": -0.02063558076795747,
          ""allowedDeviationXY"": 1,
          ""allowedDeviationTheta"": 1,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""394bdd00-b812-46b1-ab84-08dda49d01ac"",
        ""sequenceId"": 1,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 25.107417704282078,
          ""y"": 22.174309893941782,
          ""theta"": -0.02063558076795747,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""5663ba7f-2cfb-4293-ab83-08dda49d01ac"",
        ""sequenceId"": 2,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 29.062668004027785,
          ""y"": 22.16346861737677,
          ""theta"": -0.002740976826597588,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""878e1e1e-3f21-4cde-ab82-08dda49d01ac"",
        ""sequenceId"": 3,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 33.932659500410224,
          ""y"": 22.186945461411323,
          ""theta"": 0.0048206782686849,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""00e73a7e-4d35-47ce-ab80-08dda49d01ac"",
        ""sequenceId"": 4,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 37.54021962520652,
          ""y"": 22.18007391831647,
          ""theta"": -0.0019047596012007814,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""f33fc2e6-1d10-465c-ab9f-08dda49d01ac"",
        ""sequenceId"": 5,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 40.93970521804567,
          ""y"": 22.180888380569,
          ""theta"": 0.00023958396489856407,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""58f7c5f8-3ed9-4cae-aba9-08dda49d01ac"",
        ""sequenceId"": 6,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 44.738330882268706,
          ""y"": 22.09243130307017,
          ""theta"": -0.02328239248492912,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""b94661af-7dfa-4e4c-aba0-08dda49d01ac"",
        ""sequenceId"": 7,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 43.3,
          ""y"": 20.691455427989798,
          ""theta"": 1.5207868509781195,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""6134c694-c253-4339-aba1-08dda49d01ac"",
        ""sequenceId"": 8,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 43.3,
          ""y"": 19.16757206752987,
          ""theta"": 1.5707963267948966,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": [
          {
            ""actionType"": ""startInPallet"",
            ""actionId"": ""6b01a56e-78c7-4a78-b304-7a57b663a59f"",
            ""actionDescription"": ""Đi vào lấy pallet"",
            ""blockingType"": ""NONE"",
            ""actionParameters"": [
              {
                ""key"": ""X"",
                ""value"": ""43.3""
              },
              {
                ""key"": ""Y"",
                ""value"": ""17.69020550854048""
              },
              {
                ""key"": ""Theta"",
                ""value"": ""1.5707963267948966""
              }
            ]
          },
          {
            ""actionType"": ""pick"",
            ""actionId"": ""e1fb425c-0ed7-4cdc-a112-1bf24018b3a0"",
            ""actionDescription"": ""Nâng Pallet"",
            ""blockingType"": ""NONE"",
            ""actionParameters"": []
          }
        ]
      }
    ],
    ""edges"": [
      {
        ""edgeId"": ""2f1bb5cc-693a-4103-3123-08dda49d01b1"",
        ""sequenceId"": 0,
        ""edgeDescription"": ""n2 - "",
        ""released"": true,
        ""startNodeId"": ""a9431a42-856f-4d94-aba5-08dda49d01ac"",
        ""endNodeId"": ""394bdd00-b812-46b1-ab84-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 23.313155705432614,
              ""y"": 22.211340788741143,
              ""weight"": 1
            },
            {
              ""x"": 25.107417704282078,
              ""y"": 22.174309893941782,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""3b66b03a-aacc-44cd-3141-08dda49d01b1"",
        ""sequenceId"": 1,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""394bdd00-b812-46b1-ab84-08dda49d01ac"",
        ""endNodeId"": ""5663ba7f-2cfb-4293-ab83-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 25.107417704282078,
              ""y"": 22.174309893941782,
              ""weight"": 1
            },
            {
              ""x"": 29.062668004027785,
              ""y"": 22.16346861737677,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""1913d7b9-a8f9-49e0-30fa-08dda49d01b1"",
        ""sequenceId"": 2,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""5663ba7f-2cfb-4293-ab83-08dda49d01ac"",
        ""endNodeId"": ""878e1e1e-3f21-4cde-ab82-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 29.062668004027785,
              ""y"": 22.16346861737677,
              ""weight"": 1
            },
            {
              ""x"": 33.932659500410224,
              ""y"": 22.186945461411323,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""b7a0a033-4c1a-4835-3128-08dda49d01b1"",
        ""sequenceId"": 3,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""878e1e1e-3f21-4cde-ab82-08dda49d01ac"",
        ""endNodeId"": ""00e73a7e-4d35-47ce-ab80-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 33.932659500410224,
              ""y"": 22.186945461411323,
              ""weight"": 1
            },
            {
              ""x"": 37.54021962520652,
              ""y"": 22.18007391831647,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""978dd718-6dc1-41ab-3116-08dda49d01b1"",
        ""sequenceId"": 4,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""00e73a7e-4d35-47ce-ab80-08dda49d01ac"",
        ""endNodeId"": ""f33fc2e6-1d10-465c-ab9f-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 37.54021962520652,
              ""y"": 22.18007391831647,
              ""weight"": 1
            },
            {
              ""x"": 40.93970521804567,
              ""y"": 22.180888380569,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""b724d7d8-48e4-47a3-312e-08dda49d01b1"",
        ""sequenceId"": 5,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""f33fc2e6-1d10-465c-ab9f-08dda49d01ac"",
        ""endNodeId"": ""58f7c5f8-3ed9-4cae-aba9-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 40.93970521804567,
              ""y"": 22.180888380569,
              ""weight"": 1
            },
            {
              ""x"": 44.738330882268706,
              ""y"": 22.09243130307017,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""a2940692-093c-47e3-312d-08dda49d01b1"",
        ""sequenceId"": 6,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""58f7c5f8-3ed9-4cae-aba9-08dda49d01ac"",
        ""endNodeId"": ""b94661af-7dfa-4e4c-aba0-08dda49d01ac"",
        ""maxSpeed"": 0.3,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 2,
          ""knotVector"": [0, 0, 0, 1, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 44.738330882268706,
              ""y"": 22.09243130307017,
              ""weight"": 1
            },
            {
              ""x"": 43.29614429828998,
              ""y"": 22.133098641996778,
              ""weight"": 1
            },
            {
              ""x"": 43.3,
              ""y"": 20.691455427989798,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""9448db24-4772-40c3-3118-08dda49d01b1"",
        ""sequenceId"": 7,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""b94661af-7dfa-4e4c-aba0-08dda49d01ac"",
        ""endNodeId"": ""6134c694-c253-4339-aba1-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 43.3,
              ""y"": 20.691455427989798,
              ""weight"": 1
            },
            {
              ""x"": 43.3,
              ""y"": 19.16757206752987,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      }
    ]
  },
  {
    ""headerId"": 1,
    ""timestamp"": ""2025-07-03T15:12:02.219Z"",
    ""version"": ""0.0.1"",
    ""manufacturer"": ""bradaVik"",
    ""serialNumber"": ""APM-S"",
    ""orderId"": ""bae366ba-f90e-4d46-b889-78cebbc9af83"",
    ""orderUpdateId"": 1,
    ""zoneSetId"": ""gara"",
    ""nodes"": [
      {
        ""nodeId"": ""c3332b49-f43d-4d19-aba2-08dda49d01ac"",
        ""sequenceId"": 0,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 43.3,
          ""y"": 17.69020550854048,
          ""theta"": 1.5707963267948966,
          ""allowedDeviationXY"": 1,
          ""allowedDeviationTheta"": 1,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""6134c694-c253-4339-aba1-08dda49d01ac"",
        ""sequenceId"": 1,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 43.3,
          ""y"": 19.16757206752987,
          ""theta"": 1.5707963267948966,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""b94661af-7dfa-4e4c-aba0-08dda49d01ac"",
        ""sequenceId"": 2,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 43.3,
          ""y"": 20.691455427989798,
          ""theta"": 1.5707963267948966,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""f33fc2e6-1d10-465c-ab9f-08dda49d01ac"",
        ""sequenceId"": 3,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 40.93970521804567,
          ""y"": 22.180888380569,
          ""theta"": 3.1241605100940513,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""00e73a7e-4d35-47ce-ab80-08dda49d01ac"",
        ""sequenceId"": 4,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 37.54021962520652,
          ""y"": 22.18007391831647,
          ""theta"": -3.1413530696248944,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""878e1e1e-3f21-4cde-ab82-08dda49d01ac"",
        ""sequenceId"": 5,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 33.932659500410224,
          ""y"": 22.186945461411323,
          ""theta"": 3.1396878939885924,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""4201ced4-f559-4cea-ab81-08dda49d01ac"",
        ""sequenceId"": 6,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 35.64947083587606,
          ""y"": 23.19515160366112,
          ""theta"": -1.662938426991524,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""cadfd7cf-6b6c-45c6-ab8d-08dda49d01ac"",
        ""sequenceId"": 7,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 35.64361884594307,
          ""y"": 23.76864661709438,
          ""theta"": -1.5605925993009426,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": []
      },
      {
        ""nodeId"": ""08f45320-a32f-41d0-ab8e-08dda49d01ac"",
        ""sequenceId"": 8,
        ""nodeDescription"": """",
        ""released"": true,
        ""nodePosition"": {
          ""x"": 35.63191486607708,
          ""y"": 24.798596845301052,
          ""theta"": -1.5594331795306062,
          ""allowedDeviationXY"": 0,
          ""allowedDeviationTheta"": 0,
          ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
          ""mapDescription"": """"
        },
        ""actions"": [
          {
            ""actionType"": ""drop"",
            ""actionId"": ""cba2b767-dc21-4679-b3f4-8b9026cf9554"",
            ""actionDescription"": ""Hạ Pallet"",
            ""blockingType"": ""NONE"",
            ""actionParameters"": []
          }
        ]
      }
    ],
    ""edges"": [
      {
        ""edgeId"": ""1a729dd8-d303-4f3f-3119-08dda49d01b1"",
        ""sequenceId"": 0,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""c3332b49-f43d-4d19-aba2-08dda49d01ac"",
        ""endNodeId"": ""6134c694-c253-4339-aba1-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 43.3,
              ""y"": 17.69020550854048,
              ""weight"": 1
            },
            {
              ""x"": 43.3,
              ""y"": 19.16757206752987,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""9448db24-4772-40c3-3118-08dda49d01b1"",
        ""sequenceId"": 1,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""6134c694-c253-4339-aba1-08dda49d01ac"",
        ""endNodeId"": ""b94661af-7dfa-4e4c-aba0-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 43.3,
              ""y"": 19.16757206752987,
              ""weight"": 1
            },
            {
              ""x"": 43.3,
              ""y"": 20.691455427989798,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""e27867c8-196a-4ad1-3117-08dda49d01b1"",
        ""sequenceId"": 2,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""b94661af-7dfa-4e4c-aba0-08dda49d01ac"",
        ""endNodeId"": ""f33fc2e6-1d10-465c-ab9f-08dda49d01ac"",
        ""maxSpeed"": 0.3,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 2,
          ""knotVector"": [0, 0, 0, 1, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 43.3,
              ""y"": 20.691455427989798,
              ""weight"": 1
            },
            {
              ""x"": 43.200001918432775,
              ""y"": 22.221942782913963,
              ""weight"": 1
            },
            {
              ""x"": 40.93970521804567,
              ""y"": 22.180888380569,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""978dd718-6dc1-41ab-3116-08dda49d01b1"",
        ""sequenceId"": 3,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""f33fc2e6-1d10-465c-ab9f-08dda49d01ac"",
        ""endNodeId"": ""00e73a7e-4d35-47ce-ab80-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 40.93970521804567,
              ""y"": 22.180888380569,
              ""weight"": 1
            },
            {
              ""x"": 37.54021962520652,
              ""y"": 22.18007391831647,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""b7a0a033-4c1a-4835-3128-08dda49d01b1"",
        ""sequenceId"": 4,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""00e73a7e-4d35-47ce-ab80-08dda49d01ac"",
        ""endNodeId"": ""878e1e1e-3f21-4cde-ab82-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 37.54021962520652,
              ""y"": 22.18007391831647,
              ""weight"": 1
            },
            {
              ""x"": 33.932659500410224,
              ""y"": 22.186945461411323,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""de30464f-eeaf-4289-313f-08dda49d01b1"",
        ""sequenceId"": 5,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""878e1e1e-3f21-4cde-ab82-08dda49d01ac"",
        ""endNodeId"": ""4201ced4-f559-4cea-ab81-08dda49d01ac"",
        ""maxSpeed"": 0.3,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 2,
          ""knotVector"": [0, 0, 0, 1, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 33.932659500410224,
              ""y"": 22.186945461411323,
              ""weight"": 1
            },
            {
              ""x"": 35.64860739030314,
              ""y"": 22.209626898105398,
              ""weight"": 1
            },
            {
              ""x"": 35.64947083587606,
              ""y"": 23.19515160366112,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""1daeceef-e735-4bc9-3104-08dda49d01b1"",
        ""sequenceId"": 6,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""4201ced4-f559-4cea-ab81-08dda49d01ac"",
        ""endNodeId"": ""cadfd7cf-6b6c-45c6-ab8d-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 35.64947083587606,
              ""y"": 23.19515160366112,
              ""weight"": 1
            },
            {
              ""x"": 35.64361884594307,
              ""y"": 23.76864661709438,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      },
      {
        ""edgeId"": ""4790a4f4-a7c3-48d5-3103-08dda49d01b1"",
        ""sequenceId"": 7,
        ""edgeDescription"": "" - "",
        ""released"": true,
        ""startNodeId"": ""cadfd7cf-6b6c-45c6-ab8d-08dda49d01ac"",
        ""endNodeId"": ""08f45320-a32f-41d0-ab8e-08dda49d01ac"",
        ""maxSpeed"": 0.5,
        ""maxHeight"": 0,
        ""minHeight"": 0,
        ""orientation"": 0,
        ""orientationType"": """",
        ""direction"": ""Both"",
        ""rotationAllowed"": true,
        ""maxRotationSpeed"": 0,
        ""length"": 0,
        ""trajectory"": {
          ""degree"": 1,
          ""knotVector"": [0, 0, 1, 1],
          ""controlPoints"": [
            {
              ""x"": 35.64361884594307,
              ""y"": 23.76864661709438,
              ""weight"": 1
            },
            {
              ""x"": 35.63191486607708,
              ""y"": 24.798596845301052,
              ""weight"": 1
            }
          ]
        },
        ""actions"": []
      }
    ]
  },

  {
  ""headerId"": 1,
  ""timestamp"": ""2025-07-03T15:19:40.658Z"",
  ""version"": ""0.0.1"",
  ""manufacturer"": ""bradaVik"",
  ""serialNumber"": ""APM-S"",
  ""orderId"": ""414e5511-0971-4f35-99f4-06941e9b237a"",
  ""orderUpdateId"": 1,
  ""zoneSetId"": ""gara"",
  ""nodes"": [
    {
      ""nodeId"": ""08f45320-a32f-41d0-ab8e-08dda49d01ac"",
      ""sequenceId"": 0,
      ""nodeDescription"": """",
      ""released"": true,
      ""nodePosition"": {
        ""x"": 35.63191486607708,
        ""y"": 24.798596845301052,
        ""theta"": -1.5594331795306062,
        ""allowedDeviationXY"": 1,
        ""allowedDeviationTheta"": 1,
        ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
        ""mapDescription"": """"
      },
      ""actions"": []
    },
    {
      ""nodeId"": ""cadfd7cf-6b6c-45c6-ab8d-08dda49d01ac"",
      ""sequenceId"": 1,
      ""nodeDescription"": """",
      ""released"": true,
      ""nodePosition"": {
        ""x"": 35.64361884594307,
        ""y"": 23.76864661709438,
        ""theta"": -1.5594331795306062,
        ""allowedDeviationXY"": 0,
        ""allowedDeviationTheta"": 0,
        ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
        ""mapDescription"": """"
      },
      ""actions"": []
    },
    {
      ""nodeId"": ""4201ced4-f559-4cea-ab81-08dda49d01ac"",
      ""sequenceId"": 2,
      ""nodeDescription"": """",
      ""released"": true,
      ""nodePosition"": {
        ""x"": 35.64947083587606,
        ""y"": 23.19515160366112,
        ""theta"": -1.5605925993009426,
        ""allowedDeviationXY"": 0,
        ""allowedDeviationTheta"": 0,
        ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
        ""mapDescription"": """"
      },
      ""actions"": []
    },
    {
      ""nodeId"": ""878e1e1e-3f21-4cde-ab82-08dda49d01ac"",
      ""sequenceId"": 3,
      ""nodeDescription"": """",
      ""released"": true,
      ""nodePosition"": {
        ""x"": 33.932659500410224,
        ""y"": 22.186945461411323,
        ""theta"": -3.0981750566214337,
        ""allowedDeviationXY"": 0,
        ""allowedDeviationTheta"": 0,
        ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
        ""mapDescription"": """"
      },
      ""actions"": []
    },
    {
      ""nodeId"": ""5663ba7f-2cfb-4293-ab83-08dda49d01ac"",
      ""sequenceId"": 4,
      ""nodeDescription"": """",
      ""released"": true,
      ""nodePosition"": {
        ""x"": 29.062668004027785,
        ""y"": 22.16346861737677,
        ""theta"": -3.1367719753211083,
        ""allowedDeviationXY"": 0,
        ""allowedDeviationTheta"": 0,
        ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
        ""mapDescription"": """"
      },
      ""actions"": []
    },
    {
      ""nodeId"": ""72f63ac5-92fc-4978-ab8b-08dda49d01ac"",
      ""sequenceId"": 5,
      ""nodeDescription"": """",
      ""released"": true,
      ""nodePosition"": {
        ""x"": 27.726900068319026,
        ""y"": 20.873263587793762,
        ""theta"": -1.646703371734059,
        ""allowedDeviationXY"": 0,
        ""allowedDeviationTheta"": 0,
        ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
        ""mapDescription"": """"
      },
      ""actions"": []
    },
    {
      ""nodeId"": ""6c0a9149-3891-4dac-abb2-08dda49d01ac"",
      ""sequenceId"": 6,
      ""nodeDescription"": """",
      ""released"": true,
      ""nodePosition"": {
        ""x"": 27.798801515791784,
        ""y"": 17.97080385492684,
        ""theta"": -1.546028801553535,
        ""allowedDeviationXY"": 0,
        ""allowedDeviationTheta"": 0,
        ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
        ""mapDescription"": """"
      },
      ""actions"": []
    },
    {
      ""nodeId"": ""1cbe292a-95e2-44f7-abb8-08dda49d01ac"",
      ""sequenceId"": 7,
      ""nodeDescription"": """",
      ""released"": true,
      ""nodePosition"": {
        ""x"": 26.18364637390153,
        ""y"": 19.224164245033677,
        ""theta"": -0.010430534536113003,
        ""allowedDeviationXY"": 0,
        ""allowedDeviationTheta"": 0,
        ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
        ""mapDescription"": """"
      },
      ""actions"": []
    },
    {
      ""nodeId"": ""a2710a90-42c2-49ca-abb7-08dda49d01ac"",
      ""sequenceId"": 8,
      ""nodeDescription"": ""n0"",
      ""released"": true,
      ""nodePosition"": {
        ""x"": 23.120894220924182,
        ""y"": 19.3204986573568,
        ""theta"": 0,
        ""allowedDeviationXY"": 0,
        ""allowedDeviationTheta"": 0,
        ""mapId"": ""8ed231db-7398-4418-78de-08dda49ccfda"",
        ""mapDescription"": """"
      },
      ""actions"": []
    }
  ],
  ""edges"": [
    {
      ""edgeId"": ""4790a4f4-a7c3-48d5-3103-08dda49d01b1"",
      ""sequenceId"": 0,
      ""edgeDescription"": "" - "",
      ""released"": true,
      ""startNodeId"": ""08f45320-a32f-41d0-ab8e-08dda49d01ac"",
      ""endNodeId"": ""cadfd7cf-6b6c-45c6-ab8d-08dda49d01ac"",
      ""maxSpeed"": 0.5,
      ""maxHeight"": 0,
      ""minHeight"": 0,
      ""orientation"": 0,
      ""orientationType"": """",
      ""direction"": ""Both"",
      ""rotationAllowed"": true,
      ""maxRotationSpeed"": 0,
      ""length"": 0,
      ""trajectory"": {
        ""degree"": 1,
        ""knotVector"": [0, 0, 1, 1],
        ""controlPoints"": [
          {
            ""x"": 35.63191486607708,
            ""y"": 24.798596845301052,
            ""weight"": 1
          },
          {
            ""x"": 35.64361884594307,
            ""y"": 23.76864661709438,
            ""weight"": 1
          }
        ]
      },
      ""actions"": []
    },
    {
      ""edgeId"": ""1daeceef-e735-4bc9-3104-08dda49d01b1"",
      ""sequenceId"": 1,
      ""edgeDescription"": "" - "",
      ""released"": true,
      ""startNodeId"": ""cadfd7cf-6b6c-45c6-ab8d-08dda49d01ac"",
      ""endNodeId"": ""4201ced4-f559-4cea-ab81-08dda49d01ac"",
      ""maxSpeed"": 0.5,
      ""maxHeight"": 0,
      ""minHeight"": 0,
      ""orientation"": 0,
      ""orientationType"": """",
      ""direction"": ""Both"",
      ""rotationAllowed"": true,
      ""maxRotationSpeed"": 0,
      ""length"": 0,
      ""trajectory"": {
        ""degree"": 1,
        ""knotVector"": [0, 0, 1, 1],
        ""controlPoints"": [
          {
            ""x"": 35.64361884594307,
            ""y"": 23.76864661709438,
            ""weight"": 1
          },
          {
            ""x"": 35.64947083587606,
            ""y"": 23.19515160366112,
            ""weight"": 1
          }
        ]
      },
      ""actions"": []
    },
    {
      ""edgeId"": ""de30464f-eeaf-4289-313f-08dda49d01b1"",
      ""sequenceId"": 2,
      ""edgeDescription"": "" - "",
      ""released"": true,
      ""startNodeId"": ""4201ced4-f559-4cea-ab81-08dda49d01ac"",
      ""endNodeId"": ""878e1e1e-3f21-4cde-ab82-08dda49d01ac"",
      ""maxSpeed"": 0.3,
      ""maxHeight"": 0,
      ""minHeight"": 0,
      ""orientation"": 0,
      ""orientationType"": """",
      ""direction"": ""Both"",
      ""rotationAllowed"": true,
      ""maxRotationSpeed"": 0,
      ""length"": 0,
      ""trajectory"": {
        ""degree"": 2,
        ""knotVector"": [0, 0, 0, 1, 1, 1],
        ""controlPoints"": [
          {
            ""x"": 35.64947083587606,
            ""y"": 23.19515160366112,
            ""weight"": 1
          },
          {
            ""x"": 35.64860739030314,
            ""y"": 22.209626898105398,
            ""weight"": 1
          },
          {
            ""x"": 33.932659500410224,
            ""y"": 22.186945461411323,
            ""weight"": 1
          }
        ]
      },
      ""actions"": []
    },
    {
      ""edgeId"": ""1913d7b9-a8f9-49e0-30fa-08dda49d01b1"",
      ""sequenceId"": 3,
      ""edgeDescription"": "" - "",
      ""released"": true,
      ""startNodeId"": ""878e1e1e-3f21-4cde-ab82-08dda49d01ac"",
      ""endNodeId"": ""5663ba7f-2cfb-4293-ab83-08dda49d01ac"",
      ""maxSpeed"": 0.5,
      ""maxHeight"": 0,
      ""minHeight"": 0,
      ""orientation"": 0,
      ""orientationType"": """",
      ""direction"": ""Both"",
      ""rotationAllowed"": true,
      ""maxRotationSpeed"": 0,
      ""length"": 0,
      ""trajectory"": {
        ""degree"": 1,
        ""knotVector"": [0, 0, 1, 1],
        ""controlPoints"": [
          {
            ""x"": 33.932659500410224,
            ""y"": 22.186945461411323,
            ""weight"": 1
          },
          {
            ""x"": 29.062668004027785,
            ""y"": 22.16346861737677,
            ""weight"": 1
          }
        ]
      },
      ""actions"": []
    },
    {
      ""edgeId"": ""48d95373-d5c6-4c1c-3149-08dda49d01b1"",
      ""sequenceId"": 4,
      ""edgeDescription"": "" - "",
      ""released"": true,
      ""startNodeId"": ""5663ba7f-2cfb-4293-ab83-08dda49d01ac"",
      ""endNodeId"": ""72f63ac5-92fc-4978-ab8b-08dda49d01ac"",
      ""maxSpeed"": 0.3,
      ""maxHeight"": 0,
      ""minHeight"": 0,
      ""orientation"": 0,
      ""orientationType"": """",
      ""direction"": ""Both"",
      ""rotationAllowed"": true,
      ""maxRotationSpeed"": 0,
      ""length"": 0,
      ""trajectory"": {
        ""degree"": 2,
        ""knotVector"": [0, 0, 0, 1, 1, 1],
        ""controlPoints"": [
          {
            ""x"": 29.062668004027785,
            ""y"": 22.16346861737677,
            ""weight"": 1
          },
          {
            ""x"": 27.755313582154205,
            ""y"": 22.150942072852438,
            ""weight"": 1
          },
          {
            ""x"": 27.726900068319026,
            ""y"": 20.873263587793762,
            ""weight"": 1
          }
        ]
      },
      ""actions"": []
    },
    {
      ""edgeId"": ""86f77509-bce1-4bd3-3136-08dda49d01b1"",
      ""sequenceId"": 5,
      ""edgeDescription"": "" - "",
      ""released"": true,
      ""startNodeId"": ""72f63ac5-92fc-4978-ab8b-08dda49d01ac"",
      ""endNodeId"": ""6c0a9149-3891-4dac-abb2-08dda49d01ac"",
      ""maxSpeed"": 0.5,
      ""maxHeight"": 0,
      ""minHeight"": 0,
      ""orientation"": 0,
      ""orientationType"": """",
      ""direction"": ""Both"",
      ""rotationAllowed"": true,
      ""maxRotationSpeed"": 0,
      ""length"": 0,
      ""trajectory"": {
        ""degree"": 1,
        ""knotVector"": [0, 0, 1, 1],
        ""controlPoints"": [
          {
            ""x"": 27.726900068319026,
            ""y"": 20.873263587793762,
            ""weight"": 1
          },
          {
            ""x"": 27.798801515791784,
            ""y"": 17.97080385492684,
            ""weight"": 1
          }
        ]
      },
      ""actions"": []
    },
    {
      ""edgeId"": ""255eba22-9201-4201-313d-08dda49d01b1"",
      ""sequenceId"": 6,
      ""edgeDescription"": "" - "",
      ""released"": true,
      ""startNodeId"": ""6c0a9149-3891-4dac-abb2-08dda49d01ac"",
      ""endNodeId"": ""1cbe292a-95e2-44f7-abb8-08dda49d01ac"",
      ""maxSpeed"": 0.3,
      ""maxHeight"": 0,
      ""minHeight"": 0,
      ""orientation"": 0,
      ""orientationType"": """",
      ""direction"": ""Both"",
      ""rotationAllowed"": true,
      ""maxRotationSpeed"": 0,
      ""length"": 0,
      ""trajectory"": {
        ""degree"": 2,
        ""knotVector"": [0, 0, 0, 1, 1, 1],
        ""controlPoints"": [
          {
            ""x"": 27.798801515791784,
            ""y"": 17.97080385492684,
            ""weight"": 1
          },
          {
            ""x"": 27.812225587029577,
            ""y"": 19.27587183544354,
            ""weight"": 1
          },
          {
            ""x"": 26.18364637390153,
            ""y"": 19.224164245033677,
            ""weight"": 1
          }
        ]
      },
      ""actions"": []
    },
    {
      ""edgeId"": ""e98fb3ad-0891-4c83-313b-08dda49d01b1"",
      ""sequenceId"": 7,
      ""edgeDescription"": "" - n0"",
      ""released"": true,
      ""startNodeId"": ""1cbe292a-95e2-44f7-abb8-08dda49d01ac"",
      ""endNodeId"": ""a2710a90-42c2-49ca-abb7-08dda49d01ac"",
      ""maxSpeed"": 0.5,
      ""maxHeight"": 0,
      ""minHeight"": 0,
      ""orientation"": 0,
      ""orientationType"": """",
      ""direction"": ""Both"",
      ""rotationAllowed"": true,
      ""maxRotationSpeed"": 0,
      ""length"": 0,
      ""trajectory"": {
        ""degree"": 1,
        ""knotVector"": [0, 0, 1, 1],
        ""controlPoints"": [
          {
            ""x"": 26.18364637390153,
            ""y"": 19.224164245033677,
            ""weight"": 1
          },
          {
            ""x"": 23.120894220924182,
            ""y"": 19.3204986573568,
            ""weight"": 1
          }
        ]
      },
      ""actions"": []
    }
  ]
}

]";
            // Round-tripping through OrderData means the published text contains only the members
            // OrderData maps, under the names its serialization settings produce. Any JSON member
            // it lacks is dropped. A malformed literal throws here, before anything is published.
            var orders = JsonConvert.DeserializeObject<List<OrderData>>(json);
            // The literal contains seven orders. With a one-second delay after each, one pass
            // takes at least 7 seconds, and 50000 passes make 350,000 publishes over at least
            // 350,000 seconds, roughly 97 hours, plus the time spent publishing.
            for (int i = 0; i < 50000; i++)
            {
                // Orders go out in array order, and the same parsed list is reused on every pass.
                foreach (var order in orders)
                {
                    // The return leaves both loops at once. Because the flag is checked only here,
                    // destruction is noticed after the current delay ends.
                    if (isDestroyed) return;
                    // Each message carries exactly one order object, not the whole array, so a
                    // receiver gets one order per publish.
                    string singleOrderJson = JsonConvert.SerializeObject(order);
                    // Awaited, so the delay starts only after the publish completes. An exception
                    // thrown here jumps to the catch below and ends the method.
                    await mqttClientManager.PublishAsync(orderTopic, singleOrderJson);
                    // Fixed 1000 ms gap after every message, including the last one of each pass.
                    // Nothing cancels it, so OnDestroy's flag takes effect only once it finishes.
                    await System.Threading.Tasks.Task.Delay(1000); // Đợi 1 giây
                }
            }
        }
        catch (System.Exception e)
        {
            // Only e.Message is logged, without the stack trace. After this point, no further
            // sample orders are published for the rest of this component's lifetime.
            Debug.LogError($"Lỗi khi gửi JSON mẫu đến topic {orderTopic}: {e.Message}");
        }
    }
}
