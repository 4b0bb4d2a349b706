/*
 * Moves the robot transform along an order's nodes and edges inside one coroutine that runs on the
 * given MonoBehaviour, and raises OnMoveCompleted only when the whole path finishes. Edges and
 * nodes are first sorted by SequenceId. The robot then turns to the start node's heading and runs
 * its actions, and for each edge it runs edge actions, drives straight or along a sampled
 * B-spline, and rotates and runs actions at the end node. CancelMove stops the coroutine and sets
 * a flag that every loop checks, so a cancelled move never raises the completion event. Headings
 * are kept both as Unity yaw and as the VDA 5050 angle, which has the opposite sign.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// Quản lý di chuyển của AMR theo đường đi từ các nút.
/// </summary>
public class PathMover
{
    private readonly Transform transform;
    /// <summary>
    /// Host used to start and stop the movement coroutine and the nested action coroutines.
    /// </summary>
    private readonly MonoBehaviour monoBehaviour;
    private readonly float defaultSpeed;
    private readonly float rotationSpeed;
    /// <summary>
    /// Number of intervals each curved edge is sampled into, giving resolution + 1 candidate points
    /// before spacing filtering.
    /// </summary>
    private readonly int trajectoryResolution;
    /// <summary>
    /// Not readonly, because SetActionExecutor can assign it after construction; StartMove and
    /// CancelMove call it directly.
    /// </summary>
    private ActionExecutor actionExecutor;
    /// <summary>
    /// Set true by the coroutine itself; StartMove refuses a new path while it is true.
    /// </summary>
    private bool isMoving;
    /// <summary>
    /// Volatile because CancelMove can set it while the coroutine is between frames; every wait
    /// loop polls it and exits through yield break.
    /// </summary>
    private volatile bool isCancelled;
    /// <summary>
    /// Handle kept so CancelMove can stop exactly this coroutine.
    /// </summary>
    private Coroutine moveCoroutine;
    private float currentTheta; // Góc hướng AMR (rad, Unity)
    private float currentVdaTheta; // Góc chuẩn hóa theo VDA 5050 (rad)
    /// <summary>
    /// True only while driving the edge that matches the last curved edge's SequenceId; the driving
    /// direction vector is then reversed.
    /// </summary>
    private bool isBackward;

    /// <summary>
    /// Raised once per finished path, after isMoving is cleared; never raised on cancellation.
    /// </summary>
    public event Action OnMoveCompleted;

    private readonly float rotationThreshold = 0.05f; // ~3 độ

    /// <summary>
    /// Khởi tạo đối tượng PathMover.
    /// </summary>
    /// <param name="transform">Transform của AMR.</param>
    /// <param name="monoBehaviour">MonoBehaviour để chạy coroutine.</param>
    /// <param name="defaultSpeed">Tốc độ mặc định (m/s).</param>
    /// <param name="trajectoryResolution">Độ phân giải quỹ đạo.</param>
    /// <param name="actionExecutor">ActionExecutor để thực thi hành động.</param>
    /// <param name="rotationSpeed">Tốc độ quay (độ/giây).</param>
    public PathMover(Transform transform, MonoBehaviour monoBehaviour, float defaultSpeed, int trajectoryResolution, ActionExecutor actionExecutor = null, float rotationSpeed = 180f)
    {
        this.transform = transform;
        this.monoBehaviour = monoBehaviour;
        this.defaultSpeed = defaultSpeed;
        this.rotationSpeed = rotationSpeed;
        this.trajectoryResolution = trajectoryResolution;
        this.actionExecutor = actionExecutor;
        isMoving = false;
        isCancelled = false;
        currentTheta = 0f;
        currentVdaTheta = 0f;
        isBackward = false;
    }

    /// <summary>
    /// Kiểm tra xem AMR có đang di chuyển không.
    /// </summary>
    public bool IsMoving => isMoving;

    /// <summary>
    /// Truy cập currentTheta.
    /// </summary>
    public float CurrentTheta => currentTheta;

    /// <summary>
    /// Truy cập currentVdaTheta.
    /// </summary>
    public float CurrentVdaTheta => currentVdaTheta;

    /// <summary>
    /// Thiết lập góc hướng và áp dụng xoay.
    /// </summary>
    /// <param name="vdaTheta">Góc hướng (rad, VDA 5050).</param>
    public void SetTheta(float vdaTheta)
    {
        currentVdaTheta = vdaTheta;
        // Unity yaw turns the other way, so the angle is negated. Example: vdaTheta = π/2 gives
        // eulerY = -90° and currentTheta = -π/2.
        currentTheta = NormalizeTheta(-vdaTheta * Mathf.Rad2Deg);
        transform.eulerAngles = new Vector3(0, -vdaTheta * Mathf.Rad2Deg, 0);
    }

    /// <summary>
    /// Cập nhật giá trị currentVdaTheta dựa trên hướng Unity (eulerAngles.y).
    /// </summary>
    /// <param name="eulerYDegrees">Góc hướng theo độ (eulerAngles.y).</param>
    public void UpdateVdaThetaFromUnity(float eulerYDegrees)
    {
        // Inverse of SetTheta. Example: eulerY = 90° gives currentVdaTheta = -π/2 and currentTheta
        // = π/2.
        currentVdaTheta = NormalizeAngle(-eulerYDegrees * Mathf.Deg2Rad);
        currentTheta = NormalizeTheta(eulerYDegrees);
    }

    /// <summary>
    /// Gán ActionExecutor, được tạo sau PathMover vì ActionExecutor cần OrderProcessor dùng chính PathMover này.
    /// </summary>
    /// <param name="actionExecutor">ActionExecutor để thực thi hành động.</param>
    public void SetActionExecutor(ActionExecutor actionExecutor)
    {
        this.actionExecutor = actionExecutor;
    }

    /// <summary>
    /// Bắt đầu di chuyển dọc theo đường đi.
    /// </summary>
    /// <param name="nodes">Mảng các nút trong order.</param>
    /// <param name="edges">Mảng các cạnh trong order.</param>
    public void StartMove(Node[] nodes, Edge[] edges)
    {
        if (!isMoving)
        {
            // Flags are cleared before the coroutine starts so a cancel from an earlier path does
            // not abort the new one at its first check.
            isCancelled = false;
            isBackward = false;
            actionExecutor.ResetCancellation();
            // StartCoroutine runs MoveAlongPath up to its first yield at once, so isMoving is
            // already true when this method returns.
            moveCoroutine = monoBehaviour.StartCoroutine(MoveAlongPath(nodes, edges));
            Debug.Log("Bắt đầu di chuyển mới.");
        }
        else
        {
            Debug.LogWarning("AMR đang di chuyển, bỏ qua lệnh mới.");
        }
    }

    /// <summary>
    /// Hủy bỏ di chuyển hiện tại.
    /// </summary>
    public void CancelMove()
    {
        if (moveCoroutine != null)
        {
            monoBehaviour.StopCoroutine(moveCoroutine);
            moveCoroutine = null;
            Debug.Log("Đã dừng coroutine MoveAlongPath.");
        }

        // Cleared here as well, because a stopped coroutine never reaches its own reset of
        // isMoving.
        isMoving = false;
        isCancelled = true;
        actionExecutor.CancelActions();
        isBackward = false;
        Debug.Log("Đã hủy di chuyển.");
    }

    /// <summary>
    /// Snaps a radian heading to the nearest multiple of 90° when it lies within 10° of it;
    /// otherwise returns it unchanged. Example: 1.5 rad (85.9°) lies 4.1° from 90°, so it returns
    /// π/2. For -1.5 rad the nearest entry is 270°, so it returns 3π/2 rather than -π/2; callers
    /// compare through NormalizeAngle.
    /// </summary>
    private float RoundThetaToStandardAngle(float thetaRad)
    {
        float thetaDeg = thetaRad * Mathf.Rad2Deg;
        float[] standardAngles = { 0f, 90f, 180f, 270f };
        float tolerance = 10f;

        // DeltaAngle takes wrap-around into account, so 355° counts as 5° away from 0°.
        float closestAngle = standardAngles.OrderBy(a => Mathf.Abs(Mathf.DeltaAngle(thetaDeg, a))).First();
        if (Mathf.Abs(Mathf.DeltaAngle(thetaDeg, closestAngle)) <= tolerance)
        {
            return closestAngle * Mathf.Deg2Rad;
        }
        return thetaRad;
    }

    /// <summary>
    /// Coroutine di chuyển dọc theo đường đi, sắp xếp theo sequenceId, thực hiện hành động, xoay theo steeringAngle.
    /// </summary>
    /// <param name="nodes">Mảng các nút đại diện cho đỉnh của đường đi.</param>
    /// <param name="edges">Mảng các cạnh kết nối các nút.</param>
    /// <returns>Iterator cho coroutine.</returns>
    private IEnumerator MoveAlongPath(Node[] nodes, Edge[] edges)
    {
        isMoving = true;
        var sortedEdges = edges.OrderBy(e => e.SequenceId).ToList();
        var sortedNodes = nodes.OrderBy(n => n.SequenceId).ToList();
        bool isLastEdge = false;

        // The curved edge with the highest SequenceId is the one later driven in reverse; -1 means
        // no edge matches.
        var lastCurveEdge = sortedEdges.Where(e => e.Trajectory?.Degree > 1).OrderByDescending(e => e.SequenceId).FirstOrDefault();
        int lastCurveSequenceId = lastCurveEdge?.SequenceId ?? -1;

        HashSet<string> intersectionNodeIds = new HashSet<string>();
        // Collects end nodes where the trajectory changes between straight (degree 1) and curved
        // (degree > 1), so the robot squares its heading there.
        for (int i = 0; i < sortedEdges.Count - 1; i++)
        {
            var currentEdge = sortedEdges[i];
            var nextEdge = sortedEdges[i + 1];
            bool isLineToCurve = currentEdge.Trajectory?.Degree == 1 && nextEdge.Trajectory?.Degree > 1;
            bool isCurveToLine = currentEdge.Trajectory?.Degree > 1 && nextEdge.Trajectory?.Degree == 1;
            if (isCurveToLine || isLineToCurve)
            {
                intersectionNodeIds.Add(currentEdge.EndNodeId);
            }
        }

        // Only a node whose SequenceId is exactly 0 counts as the start; without one, the initial
        // turn and start actions are skipped.
        var firstNode = sortedNodes.FirstOrDefault(n => n.SequenceId == 0);
        if (firstNode != null)
        {
            // A missing theta falls back to the current heading, which makes the difference zero
            // and skips the turn.
            float vdaTheta = firstNode.NodePosition?.Theta ?? currentVdaTheta;
            if (Mathf.Abs(NormalizeAngle(vdaTheta - currentVdaTheta)) > rotationThreshold)
            {
                currentVdaTheta = vdaTheta;
                float eulerY = -vdaTheta * Mathf.Rad2Deg;
                Quaternion targetRotation = Quaternion.Euler(0, eulerY, 0);
                while (Quaternion.Angle(transform.rotation, targetRotation) > 1.0f)
                {
                    // The rotationSpeed / 180 scaling gives a Slerp fraction per frame. At 180 and
                    // 0.02 s per frame the robot covers all of the remaining angle in one step,
                    // but at 90 it covers half, so it slows as it nears the target. The snap below
                    // finishes the last degree.
                    transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime / 180f);
                    currentTheta = NormalizeTheta(Mathf.Atan2(transform.forward.x, transform.forward.z) * Mathf.Rad2Deg);
                    yield return null;
                }
                transform.rotation = targetRotation;
            }

            if (firstNode.Actions != null && firstNode.Actions.Length > 0)
            {
                yield return monoBehaviour.StartCoroutine(actionExecutor.ExecuteNodeActions(firstNode));
                if (isCancelled)
                {
                    isMoving = false;
                    yield break;
                }
            }
        }

        for (int edgeIndex = 0; edgeIndex < sortedEdges.Count; edgeIndex++)
        {
            Edge edge = sortedEdges[edgeIndex];
            isLastEdge = edgeIndex == sortedEdges.Count - 1;

            if (isCancelled)
            {
                isMoving = false;
                yield break;
            }

            // Edges without control points are skipped whole, including their actions and their
            // end node's rotation and actions.
            if (edge.Trajectory?.ControlPoints == null || edge.Trajectory.ControlPoints.Length == 0)
            {
                continue;
            }

            // The end node is found by NodeId, not by sequence; if none matches, endTheta falls
            // back to the current heading and end-node handling is skipped.
            var endNode = sortedNodes.FirstOrDefault(n => n.NodeId == edge.EndNodeId);

            if (!isBackward && edge.SequenceId == lastCurveSequenceId)
            {
                isBackward = true;
            }

            foreach (var action in edge.Actions ?? new ActionData[0])
            {
                yield return monoBehaviour.StartCoroutine(actionExecutor.ExecuteEdgeAction(edge, action));
                if (isCancelled)
                {
                    isMoving = false;
                    yield break;
                }
            }

            // A MaxSpeed of zero or less uses defaultSpeed.
            float speed = edge.MaxSpeed > 0 ? edge.MaxSpeed : defaultSpeed;
            bool isCurve = edge.Trajectory.Degree > 1;

            List<Vector3> points;
            if (!isCurve)
            {
                // A straight edge uses only its first two control points, at the robot's current
                // height.
                points = new List<Vector3>
                {
                    new Vector3(edge.Trajectory.ControlPoints[0].X, transform.position.y, edge.Trajectory.ControlPoints[0].Y),
                    new Vector3(edge.Trajectory.ControlPoints[1].X, transform.position.y, edge.Trajectory.ControlPoints[1].Y)
                };
            }
            else
            {
                points = GenerateBSplinePoints(edge.Trajectory, trajectoryResolution, transform);
                if (points.Count == 0)
                {
                    continue;
                }
                var lastControlPoint = edge.Trajectory.ControlPoints.Last();
                // The sampler can drop the point at the end of the parameter range, so the last
                // sample is forced onto the last control point to end exactly there.
                points[points.Count - 1] = new Vector3(lastControlPoint.X, transform.position.y, lastControlPoint.Y);
            }

            float totalDistance = 0f;
            for (int j = 0; j < points.Count - 1; j++)
            {
                totalDistance += Vector3.Distance(points[j], points[j + 1]);
            }

            float endTheta = endNode?.NodePosition?.Theta ?? currentVdaTheta;
            if (isCurve && endNode != null)
            {
                // A curve's target heading is snapped to the nearest right angle, when close
                // enough, before the steering below uses it.
                endTheta = RoundThetaToStandardAngle(endTheta);
                Debug.Log($"Bắt đầu edge cong {edge.EdgeId}: Tổng quãng đường={totalDistance:F2}m, " +
                          $"Góc chuẩn mục tiêu tại endNode={endTheta:F2} rad (eulerY={-endTheta * Mathf.Rad2Deg:F2}°)");
            }
            Quaternion targetRotation = Quaternion.Euler(0, -endTheta * Mathf.Rad2Deg, 0);

            for (int pointIndex = 0; pointIndex < points.Count - 1; pointIndex++)
            {
                if (isCancelled)
                {
                    isMoving = false;
                    yield break;
                }

                Vector3 startPoint = points[pointIndex];
                Vector3 nextPoint = points[pointIndex + 1];
                Vector3 forward = (nextPoint - startPoint).normalized;
                if (isBackward)
                {
                    forward = -forward;
                }
                // The robot moves toward each sample from wherever it is, so the gap is measured
                // from the transform, not from startPoint.
                float distanceToNext = Vector3.Distance(transform.position, nextPoint);

                while (distanceToNext > 0.01f)
                {
                    if (isCancelled)
                    {
                        isMoving = false;
                        yield break;
                    }

                    float step = speed * Time.deltaTime;
                    // MoveTowards never overshoots nextPoint, so the loop ends once the gap drops
                    // to 0.01 or less.
                    transform.position = Vector3.MoveTowards(transform.position, nextPoint, step);

                    if (isCurve && forward != Vector3.zero)
                    {
                        // Summed from the start of the current segment, so t shows progress only
                        // at segment boundaries. Example: total 4 m, remaining 3 m gives t = 0.25.
                        float remainingDistance = 0f;
                        for (int j = pointIndex; j < points.Count - 1; j++)
                        {
                            remainingDistance += Vector3.Distance(points[j], points[j + 1]);
                        }
                        float t = 1f - (remainingDistance / totalDistance);
                        t = Mathf.Clamp01(t);

                        // The -90° turn lines the model's facing up with the path tangent.
                        // Blending from this toward targetRotation by t makes the heading follow
                        // the curve early on and reach the end node's heading near the end.
                        Quaternion forwardRotation = Quaternion.LookRotation(forward, Vector3.up) * Quaternion.Euler(0, -90, 0);
                        float angleToTarget = Quaternion.Angle(forwardRotation, targetRotation);
                        float estimatedTimeToTarget = remainingDistance / speed;
                        // This rate would close the remaining angle in the remaining travel time,
                        // but it is never set below rotationSpeed. Example: 90° left over 2 m at 1
                        // m/s gives 45, raised to 180.
                        float adjustedRotationSpeed = estimatedTimeToTarget > 0 ? angleToTarget / estimatedTimeToTarget : rotationSpeed;
                        adjustedRotationSpeed = Mathf.Max(adjustedRotationSpeed, rotationSpeed);

                        Quaternion finalRotation = Quaternion.Slerp(forwardRotation, targetRotation, t);
                        if (Quaternion.Angle(transform.rotation, finalRotation) > 0.1f)
                        {
                            transform.rotation = Quaternion.Slerp(transform.rotation, finalRotation, adjustedRotationSpeed * Time.deltaTime / 180f);
                            currentTheta = NormalizeTheta(Mathf.Atan2(transform.forward.x, transform.forward.z) * Mathf.Rad2Deg);
                            currentVdaTheta = NormalizeAngle(-transform.eulerAngles.y * Mathf.Deg2Rad);
                        }
                    }

                    distanceToNext = Vector3.Distance(transform.position, nextPoint);
                    yield return null;
                }

                // Snaps onto the sample to remove the small gap the 0.01 threshold leaves.
                transform.position = nextPoint;
            }

            if (endNode != null)
            {
                bool shouldForceRotate = false;
                // The heading is forced only after the last edge and at straight/curve
                // intersection nodes. Other end nodes keep whatever heading travel left.
                if (isLastEdge)
                {
                    shouldForceRotate = true;
                }
                else if (intersectionNodeIds.Contains(endNode.NodeId))
                {
                    shouldForceRotate = true;
                }

                if (shouldForceRotate && endNode.NodePosition != null)
                {
                    float targetVdaTheta = endNode.NodePosition.Theta;
                    float roundedVdaTheta = RoundThetaToStandardAngle(targetVdaTheta);
                    // Compares the snapped angle after wrapping. A 3π/2 result from
                    // RoundThetaToStandardAngle is then treated the same as -π/2.
                    float angleDiff = Mathf.Abs(NormalizeAngle(roundedVdaTheta - currentVdaTheta));

                    if (angleDiff > rotationThreshold)
                    {
                        currentVdaTheta = roundedVdaTheta;
                        float eulerY = -roundedVdaTheta * Mathf.Rad2Deg;
                        Quaternion targetRotationFinal = Quaternion.Euler(0, eulerY, 0);
                        while (Quaternion.Angle(transform.rotation, targetRotationFinal) > 0.1f)
                        {
                            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotationFinal, rotationSpeed * Time.deltaTime / 180f);
                            currentTheta = NormalizeTheta(Mathf.Atan2(transform.forward.x, transform.forward.z) * Mathf.Rad2Deg);
                            yield return null;
                        }
                        transform.rotation = targetRotationFinal;
                    }
                }

                if (endNode.Actions != null && endNode.Actions.Length > 0)
                {
                    yield return monoBehaviour.StartCoroutine(actionExecutor.ExecuteNodeActions(endNode));
                    if (isCancelled)
                    {
                        isMoving = false;
                        yield break;
                    }
                }
            }

            // Runs after every edge, so backward driving lasts only for the one edge that switched
            // it on.
            if (isBackward)
            {
                isBackward = false;
                Debug.Log("Tắt chế độ đi lùi khi kết thúc order: isBackward=false");
            }
        }

        // Reached only when no cancel check fired, so listeners such as an order queue see
        // completion once per finished path.
        isMoving = false;
        OnMoveCompleted?.Invoke();
    }

    /// <summary>
    /// Chuẩn hóa góc Euler (độ) thành thetaUnity (rad, [-π, π]).
    /// </summary>
    private float NormalizeTheta(float eulerYDegrees)
    {
        // Converts degrees to radians, then wraps into [-π, π]. Example: 270° gives 4.712 rad,
        // which wraps to -1.571.
        float angleRad = eulerYDegrees * Mathf.Deg2Rad;
        while (angleRad > Mathf.PI) angleRad -= 2 * Mathf.PI;
        while (angleRad < -Mathf.PI) angleRad += 2 * Mathf.PI;
        return angleRad;
    }

    /// <summary>
    /// Chuẩn hóa góc (rad) về khoảng [-π, π].
    /// </summary>
    private float NormalizeAngle(float angleRad)
    {
        while (angleRad > Mathf.PI) angleRad -= 2 * Mathf.PI;
        while (angleRad < -Mathf.PI) angleRad += 2 * Mathf.PI;
        return angleRad;
    }

    /// <summary>
    /// Tạo các điểm trên đường cong B-spline.
    /// </summary>
    /// <param name="trajectory">Dữ liệu quỹ đạo B-spline.</param>
    /// <param name="resolution">Số điểm nội suy trên đường cong.</param>
    /// <param name="transform">Transform của AMR, cho độ cao y của các điểm.</param>
    /// <returns>Danh sách các điểm trên đường cong.</returns>
    public static List<Vector3> GenerateBSplinePoints(Trajectory trajectory, int resolution, Transform transform)
    {
        List<Vector3> points = new List<Vector3>();
        int degree = trajectory.Degree;
        float[] knots = trajectory.KnotVector;
        ControlPoint[] controlPoints = trajectory.ControlPoints;

        // A clamped B-spline with m + 1 control points of degree p needs at least m + p + 2 knots.
        // Anything shorter, or too few control points, returns an empty list, and MoveAlongPath
        // skips such edges.
        if (controlPoints == null || controlPoints.Length < degree + 1 || knots == null || knots.Length < controlPoints.Length + degree + 1)
        {
            return points;
        }

        // The valid parameter range runs from knots[degree] to knots[controlPoints.Length].
        // Example: degree 2, four points, knots {0,0,0,0.5,1,1,1} give u from 0 to 1.
        float uStart = knots[degree];
        float uEnd = knots[controlPoints.Length];
        if (uStart >= uEnd)
        {
            return points;
        }

        float minSpacing = 0.1f;
        Vector3? lastAddedPoint = null;

        for (int i = 0; i <= resolution; i++)
        {
            float u = uStart + (uEnd - uStart) * i / resolution;
            Vector2 point = CalculateBSplinePoint(u, degree, knots, controlPoints);
            // At u equal to the last knot the half-open degree-0 test fails for every span, so the
            // sum comes out as zero. That final zero sample is left out rather than sent to the
            // origin.
            if (i < resolution || point != Vector2.zero)
            {
                Vector3 worldPoint = new Vector3(point.x, transform.position.y, point.y);
                // Samples closer than 0.1 m to the last kept point are dropped, so a dense
                // resolution on a short curve yields fewer points.
                if (!lastAddedPoint.HasValue || Vector3.Distance(worldPoint, lastAddedPoint.Value) >= minSpacing)
                {
                    points.Add(worldPoint);
                    lastAddedPoint = worldPoint;
                }
            }
        }

        return points;
    }

    /// <summary>
    /// Tính toán điểm trên đường cong B-spline tại giá trị tham số u.
    /// </summary>
    /// <param name="u">Giá trị tham số (knot value) mà tại đó điểm trên đường cong sẽ được tính.</param>
    /// <param name="degree">Bậc của đường cong B-spline.</param>
    /// <param name="knots">Mảng vector nút của B-spline.</param>
    /// <param name="controlPoints">Mảng các điểm điều khiển của B-spline.</param>
    /// <returns>Vector2 đại diện cho điểm trên đường cong tại u.</returns>
    private static Vector2 CalculateBSplinePoint(float u, int degree, float[] knots, ControlPoint[] controlPoints)
    {
        Vector2 point = Vector2.zero;
        int n = controlPoints.Length - 1;

        for (int i = 0; i <= n; i++)
        {
            // Weighted sum of the control points by their basis values at u; the weights sum to
            // one inside the valid range.
            float basis = CalculateBasisFunction(i, degree, u, knots);
            point += new Vector2(controlPoints[i].X, controlPoints[i].Y) * basis;
        }

        return point;
    }

    /// <summary>
    /// Cox–de Boor recursion. Degree 0 is 1 on the half-open span [knots[i], knots[i+1]) and 0
    /// elsewhere. Higher degrees blend two lower-degree bases.
    /// </summary>
    private static float CalculateBasisFunction(int i, int degree, float u, float[] knots)
    {
        if (degree == 0)
        {
            return (u >= knots[i] && u < knots[i + 1]) ? 1f : 0f;
        }

        float leftTerm = 0f;
        float rightTerm = 0f;

        float den1 = knots[i + degree] - knots[i];
        // Repeated knots make a zero denominator; that term is then left at 0 instead of dividing,
        // as the recursion requires.
        if (den1 > 0f)
        {
            leftTerm = ((u - knots[i]) / den1) * CalculateBasisFunction(i, degree - 1, u, knots);
        }

        float den2 = knots[i + degree + 1] - knots[i + 1];
        if (den2 > 0f)
        {
            rightTerm = ((knots[i + degree + 1] - u) / den2) * CalculateBasisFunction(i + 1, degree - 1, u, knots);
        }

        return leftTerm + rightTerm;
    }
}
