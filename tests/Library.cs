/*
 * Checks the generic state machine and the Unix time conversion directly, with no host. The state
 * machine tests trace the order of the change event and of the enter, update and exit callbacks
 * through a log, and check that a locked machine refuses changes and that duplicate and unknown
 * states throw.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class Library {
	class Idle : State { }
	class Walk : State { }
	class Jump : State { }

	[Fact]
	public void StateMachineNotifiesThenExitsThenEntersAndHonoursTheLock() {
		List<string> log = new List<string>();
		ClassFiniteStateMachine<State> machine = new ClassFiniteStateMachine<State>();
		machine.StateChanged += (from, to) => log.Add("changed " + from.GetType().Name + ">" + to.GetType().Name);
		machine.AddState(new Idle { StateEnter = () => log.Add("enter idle"), StateUpdate = () => log.Add("update idle"), StateExit = () => log.Add("exit idle") });
		machine.AddState(new Walk { StateEnter = () => log.Add("enter walk") });

		machine.SetState<Idle>();
		machine.UpdateActiveState();
		Assert.IsType<Walk>(machine.SetState<Walk>());
		machine.UpdateActiveState();
		// The first SetState reports Idle>Idle and calls no exit; Walk has no update callback, so
		// the second update logs nothing.
		Assert.Equal(new[] { "changed Idle>Idle", "enter idle", "update idle", "changed Idle>Walk", "exit idle", "enter walk" }, log);

		machine.Locked = true;
		// A locked machine returns null from SetState and keeps Walk active.
		Assert.Null(machine.SetState<Idle>());
		Assert.Equal(typeof(Walk), machine.ActiveType);
	}

	[Fact]
	public void StateMachineRefusesADuplicateOrUnknownState() {
		ClassFiniteStateMachine<State> machine = new ClassFiniteStateMachine<State>();
		machine.AddState(new Idle());
		Assert.Contains("already defined", Assert.Throws<Exception>(() => machine.AddState(new Idle())).Message);
		Assert.Contains("does not exist", Assert.Throws<Exception>(() => machine.SetState<Jump>()).Message);
	}

	// The leaderboard's dates are checked in LeaderboardListsSubmittedScoresBestFirst.
	[Fact]
	public void UnixTimeIsCountedFromTheEpochInUtcAndShownInLocalTime() {
		// 86400 seconds is one day after the epoch, turned into local time.
		Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc).ToLocalTime(), Highscore.UnixToDateTime(86400));
	}
}
