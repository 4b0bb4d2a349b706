using System;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using static Simulation;

/// <summary>One test a job, through AMR in the example's scene.</summary>
public class JobTests
{
    [Fact]
    public void Start_PublishesTheSampleOrdersAndRunsThemAsAPMS()
    {
        using var sim = new Simulation(agvId: "APM-S");

        sim.StepUntil(() => sim.Position.x > X0 + 0.3f, 30);

        JObject first = sim.On("order").First();
        Assert.Equal("67c76871-c756-4bfe-933c-65c29f83c22d", (string)first["orderId"]);
        Assert.Equal(5, first["nodes"].Count());
        Assert.Equal(4, first["edges"].Count());
        Assert.Equal("23.313155705432614", (string)first["nodes"][4]["actions"][0]["actionParameters"][0]["value"]);
        Assert.Equal(19.28f, sim.Position.z, 0.05f);
    }

    [Fact]
    public void Order_IsDrawnAndDrivenAlongStraightAndCurvedEdgesToTheLastNodeTheta()
    {
        using var sim = new Simulation();
        var n0 = Node("n0", 0, X0, Y0, 0);
        var n1 = Node("n1", 1, X0 + 1.5f, Y0, 0);
        var n2 = Node("n2", 2, X0 + 2.5f, Y0 + 1f, Mathf.PI / 2);
        sim.SendOrder(Order("o-drive", new[] { n0, n1, n2 }, new[] { Edge(0, n0, n1), Edge(1, n1, n2, control: (X0 + 2.5f, Y0)) }));

        sim.StepUntil(() => sim.Lines.Length == 2, 30);
        LineRenderer straight = sim.Lines.Single(l => l.name == "Edge_e0");
        Assert.Equal(2, straight.positionCount);
        AssertNear(new Vector3(X0 + 1.5f, 0, Y0), straight.GetPosition(1));
        LineRenderer curve = sim.Lines.Single(l => l.name == "Edge_e1");
        Assert.True(curve.positionCount > 10);
        AssertNear(new Vector3(X0 + 1.5f, 0, Y0), curve.GetPosition(0));
        AssertNear(new Vector3(X0 + 2.5f, 0, Y0 + 1f), curve.GetPosition(curve.positionCount - 1));
        Vector3 middle = curve.GetPosition(curve.positionCount / 2);
        float toCurve = Enumerable.Range(0, 1001).Select(i => i / 1000f)
            .Min(t => Vector3.Distance(middle, new Vector3(X0 + 1.5f + 2 * t * (1 - t) + t * t, 0, Y0 + t * t)));
        Assert.True(toCurve < 0.01f);
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<MeshRenderer>().Count(r => r.name.StartsWith("Node_")));

        sim.StepUntil(() => sim.Position.x > X0 + 0.1f);
        float x = sim.Position.x;
        for (int frame = 0; frame < 10; frame++)
        {
            Player.Step(2 * Simulation.DeltaTime);
        }
        Assert.Equal(0.5f, sim.Position.x - x, 0.05f);

        sim.StepUntil(() => sim.Logged("Hoàn thành order. OrderId: o-drive"));
        AssertNear(new Vector3(X0 + 2.5f, 0, Y0 + 1f), sim.Position);
        Assert.Equal(270f, sim.Robot.transform.eulerAngles.y, 0.5f);

        var n3 = Node("n3", 1, X0 + 3.5f, Y0 + 1f, 0);
        var noTrajectory = Edge(0, n2, n3);
        noTrajectory.Trajectory = null;
        sim.RunOrder(Order("o-no-trajectory", new[] { n2, n3 }, new[] { noTrajectory }));
    }

    [Fact]
    public void NodeActions_CheckPalletStartInPalletAndPickLiftThePalletThenDropLeavesIt()
    {
        using var sim = new Simulation();
        Transform pallet = sim.Pallets.OrderBy(p => Vector3.Distance(p.position, N0)).First();
        float palletX = pallet.position.x;
        float palletY = pallet.position.z;
        var n0 = Node("n0", 0, X0, Y0, 0);
        var n1 = Node("n1", 1, palletX + 1.5f, Y0, 0);
        var n2 = Node("n2", 2, palletX + 1.5f, palletY, 0, Action("checkPallet", "c1", "HARD"),
            Action("startInPallet", "s1", "NONE", ("X", palletX.ToString()), ("Y", palletY.ToString()), ("Theta", "0")),
            Action("pick", "p1"));

        sim.RunOrder(Order("o-pick", new[] { n0, n1, n2 }, new[] { Edge(0, n0, n1), Edge(1, n1, n2) }));

        Assert.Equal(new[] { "WAITING", "FINISHED" }, sim.Statuses("c1"));
        Assert.Equal(new[] { "WAITING", "FINISHED" }, sim.Statuses("s1"));
        Assert.Equal(new[] { "WAITING", "FINISHED" }, sim.Statuses("p1"));
        Assert.True(sim.LoggedAt("pick (NODE n2): FINISHED") - sim.LoggedAt("pick (NODE n2): WAITING") >= 2f);
        Assert.Contains(sim.On("state"), s => s["actionStates"].Count() == 3 && (string)s["actionStates"][0]["actionStatus"] == "FINISHED"
            && (string)s["actionStates"][2]["actionStatus"] == "WAITING");
        AssertNear(new Vector3(palletX, 0.1f, palletY), pallet.position);

        var n3 = Node("n3", 0, palletX, palletY, 0);
        var n4 = Node("n4", 1, palletX + 2f, palletY, 0, Action("drop", "d1"));
        sim.RunOrder(Order("o-drop", new[] { n3, n4 }, new[] { Edge(0, n3, n4) }));
        Assert.Equal(new[] { "WAITING", "FINISHED" }, sim.Statuses("d1"));
        AssertNear(new Vector3(palletX + 2f, 0, palletY), pallet.position);

        var n5 = Node("n5", 1, palletX + 1f, palletY, 0);
        sim.RunOrder(Order("o-away", new[] { n4, n5 }, new[] { Edge(0, n4, n5) }));
        AssertNear(new Vector3(palletX + 2f, 0, palletY), pallet.position);
    }

    [Fact]
    public void EdgeActions_ReportWaitingRunningAndTheirEnd_AndAFailedHardOneSkipsOnlyThisOrder()
    {
        using var sim = new Simulation();
        var n0 = Node("n0", 0, X0, Y0, 0);
        var n1 = Node("n1", 1, X0 + 1.5f, Y0, 0, Action("pick", "np"));
        var edgeActions = new[]
        {
            Action("startInPallet", "es", "NONE", ("X", X0.ToString()), ("Y", (Y0 + 1f).ToString()), ("Theta", "0")),
            Action("pick", "ep"), Action("drop", "ed"), Action("backwardNavigation", "eb"), Action("lift", "ef", "HARD")
        };

        sim.RunOrder(Order("o-edge", new[] { n0, n1 }, new[] { Edge(0, n0, n1, edgeActions) }));

        foreach (string actionId in new[] { "es", "ep", "ed", "eb" })
        {
            Assert.Equal(new[] { "WAITING", "RUNNING", "FINISHED" }, sim.Statuses(actionId));
        }
        Assert.Equal(new[] { "WAITING", "RUNNING", "FAILED" }, sim.Statuses("ef"));
        Assert.Equal("Unsupported ActionType: lift", sim.Description("ef"));
        Assert.True(sim.Logged($"Hoàn thành di chuyển đến vị trí pallet ({X0}, {Y0 + 1f})"));
        Assert.True(sim.Logged("Chạy animation Up cho action pick") && sim.Logged("Chạy animation Down cho action drop"));
        Assert.True(sim.Logged("Hủy thực thi actions tại node n1"));
        Assert.False(sim.Logged("Đã gửi trạng thái action pick (NODE n1)"));
        AssertNear(new Vector3(X0 + 1.5f, 0, Y0), sim.Position);

        var n2 = Node("n2", 1, X0 + 2.5f, Y0, 0, Action("pick", "np2"));
        sim.RunOrder(Order("o-next", new[] { n1, n2 }, new[] { Edge(0, n1, n2) }));
        Assert.Equal(new[] { "WAITING", "FINISHED" }, sim.Statuses("np2"));
    }

    [Fact]
    public void InstantCancelOrder_StopsTheRobotClearsPathAndQueue_AndTheNextOrderRunsInFull()
    {
        using var sim = new Simulation();
        var n0 = Node("n0", 0, X0, Y0, 0);
        var n1 = Node("n1", 1, X0 + 4f, Y0, 0, Action("pick", "p-cancelled"));
        sim.SendOrder(Order("o-long", new[] { n0, n1 }, new[] { Edge(0, n0, n1) }));
        sim.StepUntil(() => sim.Position.x > X0 + 1f);
        sim.SendOrder(Order("o-queued", new[] { n1, n0 }, new[] { Edge(0, n1, n0) }));
        sim.Step(0.5f);

        sim.SendInstantAction("cancelOrder");
        sim.StepUntil(() => sim.Logged("Đã hủy nhiệm vụ"), 30);
        Vector3 stopped = sim.Position;
        sim.Step(5f);

        AssertNear(stopped, sim.Position);
        Assert.True(stopped.x < X0 + 2f);
        Assert.Empty(sim.Lines);
        Assert.Equal(1, sim.Logs.Count(l => l.Text == "Bắt đầu di chuyển mới."));
        Assert.DoesNotContain(sim.Logs, l => l.Type == LogType.Error);
        Assert.False(sim.Logged("Đã gửi trạng thái action pick (NODE n1)"));

        var n2 = Node("n2", 0, stopped.x, stopped.z, 0);
        var n3 = Node("n3", 1, stopped.x + 1f, stopped.z, 0, Action("pick", "p-next"));
        sim.RunOrder(Order("o-after", new[] { n2, n3 }, new[] { Edge(0, n2, n3) }));
        AssertNear(new Vector3(stopped.x + 1f, 0, stopped.z), sim.Position);
        Assert.Equal(new[] { "WAITING", "FINISHED" }, sim.Statuses("p-next"));
        Assert.Contains(sim.On("state"), s => (string)s["orderId"] == "o-after" && (bool)s["driving"]);
    }

    [Fact]
    public void VisualizationAndState_CarryPositionVelocityAndOrderProgress()
    {
        using var sim = new Simulation();
        var n0 = Node("n0", 0, X0, Y0, 0);
        var n1 = Node("n1", 1, X0 + 2f, Y0, 0);
        float start = Time.time;
        int before = sim.On("visualization").Count();

        sim.RunOrder(Order("o-vis", new[] { n0, n1 }, new[] { Edge(0, n0, n1) }));
        sim.Step(1f);
        float elapsed = Time.time - start;
        Thread.Sleep(300);

        var visualizations = sim.On("visualization").Skip(before).ToList();
        Assert.InRange(visualizations.Count, (int)(elapsed / 0.15f) - 2, (int)(elapsed / 0.1f) + 2);
        JObject driving = visualizations.First(v => (float)v["agvPosition"]["x"] > X0 + 1f);
        Assert.Equal(0.5f, (float)driving["velocity"]["vx"], 0.05f);
        Assert.Equal(Y0, (float)driving["agvPosition"]["y"], 0.01f);
        Assert.Equal(Simulation.AgvId, (string)driving["serialNumber"]);
        JObject last = visualizations.Last();
        Assert.Equal(X0 + 2f, (float)last["agvPosition"]["x"], 0.01f);
        Assert.Equal(0f, (float)last["agvPosition"]["theta"], 0.01f);
        Assert.Equal(0f, (float)last["velocity"]["vx"]);
        Assert.Equal("map", (string)last["agvPosition"]["mapId"]);

        JObject drivingState = sim.On("state").First(s => (bool)s["driving"]);
        Assert.Equal("o-vis", (string)drivingState["orderId"]);
        Assert.Equal(2, drivingState["nodeStates"].Count());
        Assert.Equal("n0", (string)drivingState["lastNodeId"]);
        JObject lastState = sim.On("state").Last();
        Assert.False((bool)lastState["driving"]);
        Assert.Equal("n1", (string)lastState["lastNodeId"]);
        Assert.Equal(X0 + 2f, (float)lastState["agvPosition"]["x"], 0.01f);

        // A left turn at the first node reports a positive omega.
        var n2 = Node("n2", 0, X0 + 2f, Y0, Mathf.PI / 2);
        var n3 = Node("n3", 1, X0 + 2f, Y0 + 1f, Mathf.PI / 2, Action("pick", "p-bare"));
        var bare = Edge(0, n2, n3);
        n3.NodePosition = null;
        bare.Actions = null;
        before = sim.On("visualization").Count();
        sim.RunOrder(Order("o-bare", new[] { n2, n3 }, new[] { bare }));
        visualizations = sim.On("visualization").Skip(before).ToList();
        Assert.Contains(visualizations, v => (float)v["velocity"]["omega"] > 0.1f);
        Assert.DoesNotContain(visualizations, v => (float)v["velocity"]["omega"] < -0.01f);
        Assert.Contains(sim.On("state"), s => (string)s["orderId"] == "o-bare" && (float)s["agvPosition"]["x"] > X0);
        Assert.Equal(new[] { "WAITING", "FINISHED" }, sim.Statuses("p-bare"));

        var n4 = Node("n4", 0, X0 + 2f, Y0 + 1f, Mathf.PI / 2);
        var n5 = Node("n5", 1, X0 + 2f, Y0 + 3f, Mathf.PI / 2, Action("pick", "p-unsent"));
        sim.SendOrder(Order("o-offline", new[] { n4, n5 }, new[] { Edge(0, n4, n5) }));
        sim.StepUntil(() => sim.Position.z > Y0 + 1.5f);
        sim.StopBroker();
        sim.StepUntil(() => sim.Logged("Hoàn thành order. OrderId: o-offline"));
        Thread.Sleep(200);
        Assert.True(sim.Logged("Lỗi khi gửi trạng thái action pick (NODE n5)", LogType.Error));
        Assert.True(sim.Logged("Lỗi khi gửi state lên topic state", LogType.Error));
    }

    [Fact]
    public void Quit_OnDestroyDisconnectsAndClearsThePath()
    {
        using var sim = new Simulation();
        var n0 = Node("n0", 0, X0, Y0, 0);
        var n1 = Node("n1", 1, X0 + 4f, Y0, 0);
        sim.SendOrder(Order("o-quit", new[] { n0, n1 }, new[] { Edge(0, n0, n1) }));
        sim.StepUntil(() => sim.Lines.Length == 1, 30);

        UnityEngine.Object.Destroy(sim.Robot);

        sim.StepUntil(() => sim.Lines.Length == 0 && sim.Logged("Đã ngắt kết nối MQTT broker"), 2);
    }

    [Fact]
    public void PalletCheckGizmo_IsDrawnWhenDebuggingThePalletCheck()
    {
        using var sim = new Simulation(moreSettings: ", \"isDebuggingPalletCheck\": true");
        Gizmos.color = Color.green;

        sim.Step(Simulation.DeltaTime);

        Assert.Equal(0.5f, Gizmos.color.a);
        Assert.Equal(1f, Gizmos.color.g);
    }

    internal static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.02f)
    {
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, got {actual}");
    }
}
