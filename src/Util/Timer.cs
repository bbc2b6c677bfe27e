/*
 * A frame-driven timer whose Update is called by whatever list owns it. Each played frame it
 * raises updateTimerHandler. A one-shot timer adds up frame time and raises completeTimerHandler
 * once when the total passes seconds, then stops itself. A looping timer raises it each time the
 * running total crosses a multiple of seconds. A seconds value of zero or below makes Update do
 * nothing.
 */
using UnityEngine;

 namespace Util {
	public class Timer : Updateable {

		public event TimerCompleteHandler updateTimerHandler;
		public event TimerCompleteHandler completeTimerHandler;

		public float seconds { get; set; }
		private float secondsPassed=0;
		private float secondsPassedLastTime=0;
		private bool isLooping;
		private bool isPlay;
		private float delta0;
	
		public Timer(float seconds) :this(seconds, false, true){
		}
		public Timer(float seconds, bool isLooping) :this(seconds, isLooping, true){
		}
		public Timer(float seconds, bool isLooping, bool isPlay) {
			this.seconds =seconds;
			this.isLooping = isLooping;
			this.isPlay = isPlay;
	
		}
		public Timer(float seconds, bool isLooping, bool isPlay, float delta0) :this(seconds, isLooping, isPlay){
			this.delta0 = delta0;
		}

		/// <summary>
		/// Explicit interface implementation, so this method is reachable only through an
		/// Updateable reference.
		/// </summary>
		void Updateable.Update() {
			if(seconds<=0)
				return;
			if (isPlay) {
		
				if(this.updateTimerHandler!=null)
				{	
					this.updateTimerHandler();
				}
		
				if (isLooping) {
					secondsPassed += Time.deltaTime;
					// Fires when the remainder wraps. With 1.5 s, going from 1.4 to 1.6 gives 0.1
					// < 1.4, so it fires once per period.
					if ((secondsPassed % seconds) < (secondsPassedLastTime % seconds)) {
						if(this.completeTimerHandler!=null)
						{		
							this.completeTimerHandler();
						}
					}
					secondsPassedLastTime = secondsPassed;
				} else {
					secondsPassed += Time.deltaTime;
					// Strictly greater: with 1.5 s, completion fires on the first frame where the
					// total exceeds 1.5.
					if (secondsPassed > seconds) {
						isPlay = false;
						if(this.completeTimerHandler!=null)
						{	
							this.completeTimerHandler();
						}
					}
				}
			}
		}
	
		public void pause() {
			this.isPlay = false;
		}
	
		public void start() {
			this.isPlay = true;
		}
	
		public bool isRunning() {
			return this.isPlay;
		}
		public void Dispose(LevelScene levelScene) {
			levelScene.RemoveUpdateable(this);
			this.isPlay = false;
		}
		/// <summary>
		/// Pushes the total past the limit so that the next played one-shot Update fires
		/// completion. This has no effect while paused.
		/// </summary>
		public void setCompleted() {
			this.secondsPassed = this.seconds + 1;
		}

		/// <summary>
		/// Clears progress but leaves the play state alone, so a finished one-shot timer also needs
		/// start().
		/// </summary>
		public void reset() {
			this.secondsPassed = 0;
			this.secondsPassedLastTime = 0;
		}
	}
}
