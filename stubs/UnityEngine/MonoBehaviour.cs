// A stand-in for Unity: scripts and the player loop that runs them a frame at a time, with the time and the mouse.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        // calls the script's method of that name, public or private, as Unity's messages do
        internal void Send(string methodName)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.invokes.Add(new PlayerLoop.Repeating(this, methodName, PlayerLoop.Frames(repeatRate)) { frame = PlayerLoop.frame + PlayerLoop.Frames(time) });
        }
    }

    public static class PlayerLoop
    {
        internal record Repeating(MonoBehaviour behaviour, string methodName, int every)
        {
            public int frame;
        }

        internal static int frame;
        internal static List<Repeating> invokes = new List<Repeating>();
        internal static List<GameObject> destroyed = new List<GameObject>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static GameObject underMouse;

        internal static int Frames(float seconds)
        {
            return (int)Math.Round(seconds / Time.deltaTime);
        }

        // runs one frame of deltaTime
        public static void RunFrame()
        {
            Time.time = ++frame / 60f;
            var behaviours = Object.FindObjectsOfType<MonoBehaviour>();

            foreach (var behaviour in behaviours.Where(started.Add))
            {
                behaviour.Send("Start");
            }
            foreach (var behaviour in behaviours)
            {
                behaviour.Send("Update");
            }

            invokes.RemoveAll(invoke => !GameObject.live.Contains(invoke.behaviour.gameObject));
            foreach (var invoke in invokes.Where(invoke => invoke.frame <= frame).ToList())
            {
                invoke.behaviour.Send(invoke.methodName);
                invoke.frame += invoke.every;
            }

            GameObject over = null;
            if (Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out var hit, float.PositiveInfinity))
            {
                over = hit.transform.gameObject;
            }
            if (underMouse != over && GameObject.live.Contains(underMouse))
            {
                SendMouse(underMouse, "OnMouseExit");
            }
            if (over != null)
            {
                // Only OnMouseOver and OnMouseExit are sent in this stub; Unity also sends
                // OnMouseEnter, OnMouseDown and others, which scripts here never get.
                SendMouse(over, "OnMouseOver");
            }
            underMouse = over;

            destroyed.ForEach(obj => obj.Leave());
            destroyed.Clear();
            SceneManager.LoadPending();
            Array.Clear(Input.down);
        }

        static void SendMouse(GameObject obj, string methodName)
        {
            foreach (var behaviour in obj.components.OfType<MonoBehaviour>().Where(started.Contains))
            {
                behaviour.Send(methodName);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        /// <summary>
        /// Fixed at a sixtieth of a second, so every frame advances time equally, unlike Unity,
        /// where deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool[] down = new bool[3];

        public static bool GetMouseButtonDown(int button)
        {
            return down[button];
        }

        // for the host: the button goes down in the next frame
        public static void PressMouseButton(int button)
        {
            down[button] = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        // max left out; min when the range is empty
        public static int Range(int min, int max)
        {
            return min < max ? generator.Next(min, max) : min;
        }

        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }

        public static float value => (float)generator.NextDouble();
    }
}
