// Stand-in for the Unity engine's Animator: the host gives it clips as (name, length, event method);
// the clip "" plays whenever the object becomes active, SetTrigger and SetBool(true) play the named
// clip, and at a clip's end its event method is sent to the object.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly List<(string name, float length, string method)> clips = new List<(string, float, string)>();
        int playing = -1;
        float time;

        public void AddClip(string name, float length, string eventMethod)
        {
            clips.Add((name, length, eventMethod));
        }

        public void SetTrigger(string name)
        {
            Play(name);
        }

        public void SetBool(string name, bool value)
        {
            if (value)
            {
                Play(name);
            }
        }

        internal void Play(string name)
        {
            playing = clips.FindIndex(c => c.name == name);
            time = 0;
        }

        internal void Tick(float seconds)
        {
            if (playing < 0)
            {
                return;
            }
            time += seconds;
            if (time >= clips[playing].length)
            {
                string method = clips[playing].method;
                playing = -1;
                if (method != null)
                {
                    gameObject.SendMessage(method);
                }
            }
        }
    }
}
