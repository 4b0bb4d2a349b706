using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using UnityEngine;
using System.Threading.Tasks;

/// <summary>
/// Xử lý các tin nhắn order JSON từ topic /order.
/// </summary>
public class OrderProcessor
{
    private readonly PathVisualizer pathVisualizer;
    private readonly PathMover pathMover;
    private readonly Transform transform;
    private string currentMapId;
    private readonly string serialNumber;
    private string lastNodeId;
    private string orderId;
    private int lastNodeSequenceId;
    private OrderData currentOrder;
    private readonly Queue<OrderData> orderQueue;
    private bool isProcessingOrder;

    // Constructor
    public OrderProcessor(PathVisualizer pathVisualizer, PathMover pathMover, Transform transform, string initialMapId, string serialNumber)
    {
        this.pathVisualizer = pathVisualizer;
        this.pathMover = pathMover;
        this.transform = transform;
        this.currentMapId = initialMapId;
        this.serialNumber = serialNumber;
        this.lastNodeId = null;
        this.orderId = null;
        this.lastNodeSequenceId = 0;
        this.currentOrder = null;
        this.orderQueue = new Queue<OrderData>();
        this.isProcessingOrder = false;

        // Đăng ký sự kiện OnMoveCompleted
        if (pathMover != null)
        {
            pathMover.OnMoveCompleted += OnMoveCompleted;
        }
    }

    /// <summary>
    /// Lấy mapId hiện tại của AMR.
    /// </summary>
    public string CurrentMapId => currentMapId;

    /// <summary>
    /// Lấy nodeID cuối cùng mà AMR hoàn tất.
    /// </summary>
    public string LastNodeId => lastNodeId;

    /// <summary>
    /// Lấy orderId hiện tại của AMR.
    /// </summary>
    public string OrderId => orderId;

    /// <summary>
    /// Lấy sequenceId của node cuối cùng mà AMR hoàn tất.
    /// </summary>
    public int LastNodeSequenceId => lastNodeSequenceId;

    /// <summary>
    /// Lấy order hiện tại của AMR.
    /// </summary>
    public OrderData CurrentOrder => currentOrder;

    /// <summary>
    /// Lấy serialNumber của AMR.
    /// </summary>
    public string SerialNumber => serialNumber;

    /// <summary>
    /// Xử lý dữ liệu order và vẽ đường đi lên TMap, lưu trữ vào hàng đợi nếu robot đang bận.
    /// </summary>
    /// <param name="json">Chuỗi JSON chứa thông tin order.</param>
    public async void ProcessOrderJson(string json)
    {
        try
        {
            // Parsing runs on a pool thread. A parse error, or a null order from the JSON literal
            // null failing at the serial check, lands in the catch below and the message is
            // dropped.
            OrderData newOrder = await Task.Run(() => JsonConvert.DeserializeObject<OrderData>(json));

            // Orders addressed to another robot's serial number are discarded, not queued.
            if (newOrder.SerialNumber != serialNumber)
            {
                Debug.LogWarning($"SerialNumber trong JSON ({newOrder.SerialNumber}) không khớp với serialNumber của robot ({serialNumber}).");
                return;
            }

            lock (orderQueue)
            {
                orderQueue.Enqueue(newOrder);
            }

            if (!isProcessingOrder)
            {
                // Starting an order touches Unity objects, so it is handed to the main-thread
                // dispatcher. Several arrivals can each schedule a call before one runs, which is
                // why ProcessNextOrder checks the flag again.
                UnityMainThreadDispatcher.Enqueue(() => ProcessNextOrder());
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Lỗi khi phân tích JSON: {ex.Message}, SerialNumber: {serialNumber}");
        }
    }

    /// <summary>
    /// Xử lý order tiếp theo trong hàng đợi.
    /// </summary>
    private void ProcessNextOrder()
    {
        if (isProcessingOrder)
        {
            Debug.Log($"Đang xử lý order, không thể bắt đầu order mới. SerialNumber: {serialNumber}");
            return;
        }

        lock (orderQueue)
        {
            if (orderQueue.Count == 0)
            {
                Debug.Log($"Hàng đợi order trống. SerialNumber: {serialNumber}");
                return;
            }
            // The flag is raised together with the dequeue, so a second scheduled call sees the
            // robot as busy and leaves the queue alone.
            isProcessingOrder = true;
            currentOrder = orderQueue.Dequeue();
        }

        orderId = currentOrder.OrderId;
        // Until the move completes, the reported last node is the order's lowest-sequence node. An
        // order with no nodes reports "" and 0.
        lastNodeId = currentOrder.Nodes.OrderBy(n => n.SequenceId).FirstOrDefault()?.NodeId ?? "";
        lastNodeSequenceId = currentOrder.Nodes.OrderBy(n => n.SequenceId).FirstOrDefault()?.SequenceId ?? 0;

        // The map id is taken from the first node in array order, not by sequenceId. A missing or
        // empty id keeps the previous map.
        var firstNode = currentOrder.Nodes.FirstOrDefault();
        string mapId = firstNode?.NodePosition?.MapId;
        if (!string.IsNullOrEmpty(mapId))
        {
            currentMapId = mapId;
        }

        pathVisualizer.DrawPath(currentOrder.Nodes, currentOrder.Edges);
        pathMover.StartMove(currentOrder.Nodes, currentOrder.Edges);
    }

    /// <summary>
    /// Xử lý khi hoàn thành order hiện tại, kiểm tra và xử lý order tiếp theo.
    /// </summary>
    private void OnMoveCompleted()
    {
        Debug.Log($"Hoàn thành order. OrderId: {orderId}, SerialNumber: {serialNumber}");
        // The final node is the one with the highest sequenceId. With no current order, both
        // values fall back to "" and 0.
        var finalNode = currentOrder?.Nodes.OrderByDescending(n => n.SequenceId).FirstOrDefault();
        lastNodeId = finalNode?.NodeId ?? "";
        orderId = "";
        lastNodeSequenceId = finalNode?.SequenceId ?? 0;
        currentOrder = null;
        isProcessingOrder = false;
        // Chains straight into the next queued order from inside the completion event.
        ProcessNextOrder();
    }

    /// <summary>
    /// Hủy bỏ nhiệm vụ hiện tại của AMR.
    /// </summary>
    public void CancelOrder()
    {
        // Stopping the coroutine means OnMoveCompleted is never raised for the cancelled order, so
        // the state is reset here instead.
        pathMover.CancelMove();
        pathVisualizer.ClearPath();

        lastNodeId = "";
        orderId = "";
        lastNodeSequenceId = 0;
        currentOrder = null;

        lock (orderQueue)
        {
            orderQueue.Clear();
            Debug.Log($"Đã hủy order hiện tại và xóa hàng đợi. SerialNumber: {serialNumber}");
        }

        isProcessingOrder = false;

        Debug.Log($"Đã hủy nhiệm vụ. SerialNumber: {serialNumber}");
    }
}
