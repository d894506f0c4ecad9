// Stand-in for BrariZo.Timer (library not available here): a small working timer whose callbacks run on the engine's loop, in engine (scaled) time.
using System.Collections.Generic;
using UnityEngine;

namespace BrariZo
{
    public class Timer
    {
        public delegate void TimerEvent();

        private readonly float interval;          // seconds
        private readonly int repeatCount;          // intervals until onComplete; 0 or less: tick forever
        private readonly bool destroyOnComplete;
        private TimerEvent onComplete;
        private TimerEvent onTick;
        private bool running;
        private bool destroyed;
        private int count;
        private float nextTime;

        public Timer(float intervalMs, TimerEvent onComplete, int repeatCount, TimerEvent onTick = null, bool autoStart = false, bool destroyOnComplete = true)
        {
            interval = intervalMs / 1000f;
            this.onComplete = onComplete;
            this.repeatCount = repeatCount;
            this.onTick = onTick;
            this.destroyOnComplete = destroyOnComplete;
            if (autoStart)
                start();
        }

        // (Re)starts from now: onTick after each interval, onComplete after the last.
        public void start()
        {
            if (destroyed)
                return;
            count = 0;
            nextTime = Time.time + interval;
            running = true;
            Runner.add(this);
        }

        public void stop()
        {
            running = false;
            Runner.remove(this);
        }

        public void destroy()
        {
            stop();
            destroyed = true;
            onComplete = null;
            onTick = null;
        }

        private void poll()
        {
            while (running && Time.time + 0.0001f >= nextTime)
            {
                count++;
                nextTime += interval;
                if (onTick != null)
                    onTick();
                if (running && repeatCount > 0 && count >= repeatCount)
                {
                    TimerEvent complete = onComplete;
                    if (destroyOnComplete)
                        destroy();
                    else
                        stop();
                    if (complete != null)
                        complete();
                }
                if (interval <= 0f)
                    break;
            }
        }

        // Hidden behaviour on the "BrariZoTimers" object (kept across scene loads) that polls the running timers
        // each Update. Made again when it is gone; its timers go with it (e.g. after Engine.Reset()).
        internal sealed class Runner : MonoBehaviour
        {
            private static Runner instance;
            private static readonly List<Timer> timers = new List<Timer>();

            internal static void add(Timer timer)
            {
                if (instance == null)
                {
                    timers.Clear();
                    GameObject go = new GameObject("BrariZoTimers");
                    Object.DontDestroyOnLoad(go);
                    instance = go.AddComponent<Runner>();
                }
                if (!timers.Contains(timer))
                    timers.Add(timer);
            }

            internal static void remove(Timer timer)
            {
                timers.Remove(timer);
            }

            private void Update()
            {
                foreach (Timer timer in timers.ToArray())
                {
                    try { timer.poll(); }
                    catch (System.Exception e) { Debug.LogException(e); }
                }
            }

            private void OnDestroy()
            {
                if (instance == this)
                {
                    instance = null;
                    timers.Clear();
                }
            }
        }
    }
}
