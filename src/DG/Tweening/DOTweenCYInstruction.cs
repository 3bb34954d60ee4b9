using UnityEngine;

namespace DG.Tweening
{
	/// <summary>
	/// Coroutine yield instructions that hold a coroutine on a tween's state. Each one also stops
	/// waiting once the tween is no longer active.
	/// </summary>
	public static class DOTweenCYInstruction
	{

		#region Custom

		/// <summary>Waits until this tween is killed or complete</summary>
		public class WaitForCompletion : CustomYieldInstruction
		{
			readonly Tween t;
			public WaitForCompletion(Tween tween)
			{
				t = tween;
			}
			public override bool keepWaiting {
				get { return t.active && !t.IsComplete();}
			}
		}

		/// <summary>Waits until this tween is killed or rewinded, intended as the whole tween, loops included</summary>
		public class WaitForRewind : CustomYieldInstruction
		{
			readonly Tween t;
			public WaitForRewind(Tween tween)
			{
				t = tween;
			}
			public override bool keepWaiting {
				// The tween must have played at least once before this can finish, so a tween that
				// has not started yet still waits even at position zero.
				get { return t.active && (!t.playedOnce || t.position * (t.CompletedLoops() + 1) > 0);}
			}
		}

		/// <summary>Waits until this tween is killed</summary>
		public class WaitForKill : CustomYieldInstruction
		{
			readonly Tween t;
			public WaitForKill(Tween tween)
			{
				t = tween;
			}
			public override bool keepWaiting {
				get { return t.active;}
			}
		}

		/// <summary>Waits for the tween to have elapsed a certain amount of loops then continues</summary>
		public class WaitForElapsedLoops : CustomYieldInstruction
		{
			readonly Tween t;
			readonly int elapsedLoops;
			public WaitForElapsedLoops(Tween tween, int elapsedLoops)
			{
				t = tween;
				this.elapsedLoops = elapsedLoops;
			}
			public override bool keepWaiting {
				// An elapsedLoops of zero or less never waits.
				get { return t.active && t.CompletedLoops() < elapsedLoops;}
			}
		}

		/// <summary>Waits until the tween is killed or reaches the given position (loops included)</summary>
		public class WaitForPosition : CustomYieldInstruction
		{
			readonly Tween t;
			readonly float position;
			public WaitForPosition(Tween tween, float position)
			{
				t = tween;
				this.position = position;
			}
			public override bool keepWaiting {
				// The position is multiplied by completed loops plus one. For example, position
				// 0.5 with two loops done counts as 1.5.
				get { return t.active && t.position * (t.CompletedLoops() + 1) < position;}
			}
		}

		public class WaitForStart : CustomYieldInstruction
		{
			readonly Tween t;
			public WaitForStart(Tween tween)
			{
				t = tween;
			}
			public override bool keepWaiting {
				// Waits until the tween first plays, or until it is killed.
				get { return t.active && !t.playedOnce;}
			}
		}

		#endregion
	}
}
