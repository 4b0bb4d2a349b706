using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Vẽ đường đi của order trong scene: mỗi edge một LineRenderer, mỗi node một điểm đánh dấu.
/// </summary>
public class PathVisualizer
{
    private readonly Material lineMaterial;
    private readonly Material nodeMaterial;
    private readonly Transform transform;
    private readonly int trajectoryResolution;
    private readonly List<GameObject> pathObjects = new List<GameObject>();

    private readonly float lineWidth = 0.05f;
    private readonly float nodeSize = 0.2f;

    /// <summary>
    /// Khởi tạo đối tượng PathVisualizer.
    /// </summary>
    /// <param name="lineMaterial">Vật liệu cho LineRenderer của các edge.</param>
    /// <param name="nodeMaterial">Vật liệu cho các node.</param>
    /// <param name="transform">Transform của AMR (lấy độ cao y).</param>
    /// <param name="trajectoryResolution">Số điểm lấy mẫu trên quỹ đạo cong.</param>
    public PathVisualizer(Material lineMaterial, Material nodeMaterial, Transform transform, int trajectoryResolution)
    {
        this.lineMaterial = lineMaterial;
        this.nodeMaterial = nodeMaterial;
        this.transform = transform;
        this.trajectoryResolution = trajectoryResolution;
    }

    /// <summary>
    /// Xóa đường đi cũ rồi vẽ các edge và node của order.
    /// </summary>
    /// <param name="nodes">Mảng các nút trong order.</param>
    /// <param name="edges">Mảng các cạnh trong order.</param>
    public void DrawPath(Node[] nodes, Edge[] edges)
    {
        ClearPath();

        foreach (var edge in edges)
        {
            if (edge.Trajectory?.ControlPoints == null || edge.Trajectory.ControlPoints.Length == 0)
            {
                continue;
            }

            List<Vector3> points;
            if (edge.Trajectory.Degree > 1)
            {
                // Cùng đường B-spline mà PathMover di chuyển theo
                points = PathMover.GenerateBSplinePoints(edge.Trajectory, trajectoryResolution, transform);
                if (points.Count == 0)
                {
                    continue;
                }
                var lastControlPoint = edge.Trajectory.ControlPoints.Last();
                points[points.Count - 1] = new Vector3(lastControlPoint.X, transform.position.y, lastControlPoint.Y);
            }
            else
            {
                points = edge.Trajectory.ControlPoints.Select(cp => new Vector3(cp.X, transform.position.y, cp.Y)).ToList();
            }

            GameObject line = new GameObject($"Edge_{edge.EdgeId}");
            LineRenderer lineRenderer = line.AddComponent<LineRenderer>();
            lineRenderer.material = lineMaterial;
            lineRenderer.widthMultiplier = lineWidth;
            lineRenderer.positionCount = points.Count;
            lineRenderer.SetPositions(points.ToArray());
            pathObjects.Add(line);
        }

        foreach (var node in nodes.Where(n => n.NodePosition != null))
        {
            GameObject marker = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            marker.name = $"Node_{node.NodeId}";
            marker.transform.position = new Vector3(node.NodePosition.X, transform.position.y, node.NodePosition.Y);
            marker.transform.localScale = Vector3.one * nodeSize;
            marker.GetComponent<Renderer>().material = nodeMaterial;
            pathObjects.Add(marker);
        }

        Debug.Log($"Đã vẽ đường đi: {edges.Length} edge, {nodes.Length} node.");
    }

    /// <summary>
    /// Xóa toàn bộ đường đi đã vẽ.
    /// </summary>
    public void ClearPath()
    {
        foreach (var pathObject in pathObjects)
        {
            Object.Destroy(pathObject);
        }
        pathObjects.Clear();
    }
}
