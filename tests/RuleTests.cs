/*
 * Tests for the robot's error paths and edge cases. Each test builds a fresh Simulation, sends
 * orders or instant actions over MQTT, steps the frame loop, and then checks what it can see: the
 * robot's position, the drawn lines, the animator state, the log, and the state and instantActions
 * messages the robot published. Log texts are matched as fragments, and waits are bounded in
 * simulated seconds.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using static JobTests;
using static Simulation;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void Start_WithoutBroker_LogsTheConnectionErrorAndTheLoopGoesOn()
    {
        // With broker false no server is started, so the robot's connection attempt fails and must
        // be logged as an error within 10 simulated seconds.
        using var sim = new Simulation(broker: false);
        bool dispatched = false;

        sim.StepUntil(() => sim.Logged("Lỗi khi kết nối MQTT broker", LogType.Error), 10);
        // Queued after the failed connect, so if the dispatcher still runs it during the next 0.2
        // seconds (4 frames), the frame loop survived the error.
        UnityMainThreadDispatcher.Enqueue(() => dispatched = true);
        sim.Step(0.2f);

        Assert.True(dispatched);
    }

    [Fact]
    public void Order_ForAnotherSerialIsSkipped_AndMalformedJsonIsLogged()
    {
        using var sim = new Simulation();
        var n0 = Node("n0", 0, X0, Y0, 0);
        var n1 = Node("n1", 1, X0 + 1f, Y0, 0);

        // This order is valid in itself and differs only in its serial number, so any skip comes
        // from the serial check alone.
        sim.SendOrder(Order("o-other", new[] { n0, n1 }, new[] { Edge(0, n0, n1) }, serialNumber: "OTHER"));
        // The truncated payload makes the serial-number check fail to parse, which must be logged
        // as an error rather than thrown.
        sim.Publish("order", "{\"serialNumber\": ");
        sim.StepUntil(() => sim.Logged("serialNumber (OTHER) không khớp", LogType.Warning)
            && sim.Logged("Lỗi khi kiểm tra serialNumber trong JSON order", LogType.Error), 30);
        // One more simulated second gives a wrongly accepted order time to move the robot or draw
        // an edge before the checks.
        sim.Step(1f);

        AssertNear(N0, sim.Position);
        Assert.Empty(sim.Lines);
    }

    [Fact]
    public void Orders_QueuedRunOneAfterAnother_AndEachReplacesThePreviousDrawing()
    {
        using var sim = new Simulation();
        var n0 = Node("n0", 0, X0, Y0, 0);
        var n1 = Node("n1", 1, X0 + 1f, Y0, 0);
        var m0 = Node("m0", 0, X0 + 1f, Y0, 0);
        var m1 = Node("m1", 1, X0 + 1f, Y0 + 1f, 0);
        var m2 = Node("m2", 2, X0 + 2f, Y0 + 1f, 0);

        sim.SendOrder(Order("o-first", new[] { n0, n1 }, new[] { Edge(0, n0, n1) }));
        // The second order is sent only after the first has started moving, so it has to wait in
        // the queue.
        sim.StepUntil(() => sim.Logged("Bắt đầu di chuyển mới."), 30);
        sim.SendOrder(Order("o-second", new[] { m0, m1, m2 }, new[] { Edge(0, m0, m1), Edge(1, m1, m2) }));
        // Wall-clock wait so that the second order arrives over MQTT while the first is still
        // running.
        Thread.Sleep(200);
        sim.StepUntil(() => sim.Logged("Hoàn thành order. OrderId: o-first"));
        // Right after the first order completes, the lines are e0 and e1 of the second order. The
        // first order's lone e0 line has been replaced by the second drawing.
        Assert.Equal(new[] { "Edge_e0", "Edge_e1" }, sim.Lines.Select(l => l.name).OrderBy(n => n));
        sim.StepUntil(() => sim.Logged("Hoàn thành order. OrderId: o-second"));

        AssertNear(new Vector3(X0 + 2f, 0, Y0 + 1f), sim.Position);
        // e0 now ends at m1 (X0+1, Y0+1), which confirms the line named Edge_e0 belongs to the
        // second order.
        AssertNear(new Vector3(X0 + 1f, 0, Y0 + 1f), sim.Lines.Single(l => l.name == "Edge_e0").GetPosition(1));
        Assert.Equal(3, Object.FindObjectsOfType<MeshRenderer>().Length);
    }

    [Fact]
    public void NodeActions_RotationAndMoveBackwardRun_FailuresAreReported_AndAFailedHardActionStopsTheNode()
    {
        using var sim = new Simulation();
        Animator animator = sim.Robot.GetComponent<Animator>();
        // Removing the "Up" clip makes the pick action fail with "Invalid animation duration", as
        // asserted for pk below.
        animator.runtimeAnimatorController.animationClips = animator.runtimeAnimatorController.animationClips.Where(c => c.name != "Up").ToArray();
        var n0 = Node("n0", 0, X0, Y0, 0);
        // The rotation value 1.5707964 is π/2 radians, which gives the 90° yaw checked below. The
        // moveBackward distance of 1 takes the robot from n1 at X0+1 back to X0.
        var n1 = Node("n1", 1, X0 + 1f, Y0, 0,
            Action("rotation", "ro", "HARD", ("ro", "1.5707964")),
            Action("moveBackward", "mb", "HARD", ("distance", "1")));
        // startInPallet gets a parameter it rejects, pick fails because the clip is missing, and
        // lift is an unsupported type marked HARD. Its failure must keep drop, which follows it,
        // from ever being reported.
        var n2 = Node("n2", 2, X0, Y0 + 1f, 0,
            Action("startInPallet", "sp", "NONE", ("X", "1")),
            Action("pick", "pk"),
            Action("lift", "hard", "HARD"),
            Action("drop", "after"));

        sim.SendOrder(Order("o-actions", new[] { n0, n1, n2 }, new[] { Edge(0, n0, n1), Edge(1, n1, n2) }));
        sim.StepUntil(() => sim.Logged("Hoàn thành đi lùi"));
        Assert.Equal(90f, sim.Robot.transform.eulerAngles.y, 0.5f);
        AssertNear(new Vector3(X0, 0, Y0), sim.Position, 0.05f);
        sim.StepUntil(() => sim.Logged("Hoàn thành order. OrderId: o-actions"));
        Thread.Sleep(200);

        Assert.Equal(new[] { "WAITING", "FINISHED" }, sim.Statuses("ro"));
        Assert.Equal(new[] { "WAITING", "FINISHED" }, sim.Statuses("mb"));
        // Each action's FINISHED is logged no earlier than the log saying that motion completed,
        // so the state is not reported ahead of the movement.
        Assert.True(sim.LoggedAt("rotation (NODE n1): FINISHED") >= sim.LoggedAt("Hoàn thành xoay"));
        Assert.True(sim.LoggedAt("moveBackward (NODE n1): FINISHED") >= sim.LoggedAt("Hoàn thành đi lùi"));
        Assert.Equal(new[] { "WAITING", "FAILED" }, sim.Statuses("sp"));
        Assert.Equal("Invalid or missing parameters for startInPallet", sim.Description("sp"));
        Assert.Equal(new[] { "WAITING", "FAILED" }, sim.Statuses("pk"));
        Assert.Equal("Invalid animation duration", sim.Description("pk"));
        Assert.Equal(new[] { "WAITING", "FAILED" }, sim.Statuses("hard"));
        Assert.Equal("Unsupported ActionType: lift", sim.Description("hard"));
        Assert.False(sim.Logged("Đã gửi trạng thái action drop"));
    }

    [Fact]
    public void CheckPallet_WithNoPalletFailsCancelsTheOrderAndPublishesCancelOrder_ThenTheNextOrderRunsInFull()
    {
        using var sim = new Simulation();
        var n0 = Node("n0", 0, X0, Y0, 0);
        // checkPallet is HARD and is placed before pick on the same node, so its failure must keep
        // pick from running.
        var n1 = Node("n1", 1, X0 + 1f, Y0, 0, Action("checkPallet", "cp", "HARD"), Action("pick", "p-skipped"));
        var n2 = Node("n2", 2, X0 + 3f, Y0, 0);

        sim.SendOrder(Order("o-check", new[] { n0, n1, n2 }, new[] { Edge(0, n0, n1), Edge(1, n1, n2) }));
        // The cancelOrder published on instantActions marks the failure. The extra 2 seconds show
        // that the robot does not continue to n2.
        sim.StepUntil(() => sim.On("instantActions").Any(), 20);
        sim.Step(2f);

        Assert.Equal(new[] { "WAITING", "FAILED" }, sim.Statuses("cp"));
        Assert.Equal("Không có pallet", sim.Description("cp"));
        var cancel = Assert.Single(sim.On("instantActions"))["actionStates"][0];
        Assert.Equal("cancelOrder", (string)cancel["actionType"]);
        Assert.Equal("o-check", (string)cancel["actionParameters"][0]["value"]);
        // The robot stays at n1, where the check ran, and the drawing of the cancelled order is
        // removed.
        AssertNear(new Vector3(X0 + 1f, 0, Y0), sim.Position);
        Assert.Empty(sim.Lines);
        Assert.False(sim.Logged("Đã gửi trạng thái action pick"));
        Assert.DoesNotContain(sim.Logs, l => l.Text.Contains("Exception"));

        // The next order starts at the robot's current position n1. It proves that the cancel left
        // the order handling able to run a full order, including its pick.
        var n3 = Node("n3", 0, X0 + 1f, Y0, 0);
        var n4 = Node("n4", 1, X0 + 2f, Y0, 0, Action("pick", "p-next"));
        sim.RunOrder(Order("o-after", new[] { n3, n4 }, new[] { Edge(0, n3, n4) }));
        Assert.Equal(new[] { "WAITING", "FINISHED" }, sim.Statuses("p-next"));
    }

    [Fact]
    public void InstantActions_PickAndDropPlayTheAnimation_AnotherTypeIsWarned_AnotherSerialIsSkipped()
    {
        using var sim = new Simulation();
        Animator animator = sim.Robot.GetComponent<Animator>();

        sim.SendInstantAction("pick");
        // The Up and Down states are the visible result of the pick and drop instant actions.
        sim.StepUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName("Up"), 30);
        sim.SendInstantAction("drop");
        sim.StepUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName("Down"), 30);
        sim.SendInstantAction("startCharging");
        sim.SendInstantAction("pick", "OTHER");
        sim.StepUntil(() => sim.Logged("Instant ActionType không được hỗ trợ: startCharging", LogType.Warning)
            && sim.Logged("serialNumber (OTHER) không khớp", LogType.Warning), 30);
        // The half second lets a pick for the other serial, wrongly accepted, move the animator
        // back to Up. Staying in Down shows it was skipped.
        sim.Step(0.5f);

        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Down"));
    }
}
