/*
 * Keeps one persistent component that drives a list of SimpleTimer objects, each tied to a Unity
 * object. StartTimer creates and starts a timer and replaces any earlier one for the same object.
 * Each frame that has timers, Update drops a stopped or finished timer and then ticks the rest,
 * and GetTimeLeft reads a timer by its object.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Privador.UI
{
    public class UIHelper : MonoBehaviour
    {
        static UIHelper _instance = null;

        public List<SimpleTimer> timers = new List<SimpleTimer>();

        public static UIHelper Instance { get { return _instance; } }

        /// <summary>
        /// The first instance to wake becomes Instance and survives scene loads; a later one
        /// destroys its own GameObject.
        /// </summary>
        private void Awake()
        {
            //if instance not set assign this game object
            if (_instance == null)
            {
                _instance = this;
            }
            else if (_instance != this)
            {
                Destroy(gameObject);
            }
            DontDestroyOnLoad(gameObject);
        }

        private void Update()
        {
            if (timers.Count > 0)
            {
                RemoveFinishedTimers();
                UpdateTimers();
            }
        }

        private void UpdateTimers()
        {
            foreach (SimpleTimer t in timers)
            {
                t.Update();
            }
        }

        private void RemoveFinishedTimers()
        {
            // The break is needed because removing from the list inside foreach would make the
            // next iteration throw. As a result, at most one timer is dropped per frame.
            foreach (SimpleTimer t in timers)
            {
                if (t.IsStopped() || t.IsFinished())
                {
                    timers.Remove(t);
                    break;
                }
            }
        }

        public void StartTimer(float time, UnityEngine.Object obj)
        {
            SimpleTimer timer = new SimpleTimer(time, obj);
            timer.StartTimer();
            // A timer started again for obj replaces the earlier one.
            timers.RemoveAll(t => t.AssosiatedObj == obj);
            if (!timers.Contains(timer))
            {
                timers.Add(timer);
            }
        }

        /// <summary>
        /// Returns the first matching timer's value, or 0 when obj has no timer, including after
        /// its timer has been removed.
        /// </summary>
        public float GetTimeLeft(UnityEngine.Object obj)
        {
            foreach (SimpleTimer timer in timers)
            {
                if (timer.AssosiatedObj == obj)
                {
                    return timer.GetTimeLeft();
                }
            }
            return 0;
        }
    }
}
