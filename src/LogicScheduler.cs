/*
 * Runs actions once after a delay counted in frames. Schedule measures from the last index given
 * to OnLoginLoop, and each OnLoginLoop call runs every action whose frame has come.
 */
using System;
using System.Collections.Generic;

namespace CProj
{
    //按帧调度：动作在若干秒（换成帧数）后执行一次
    public class LogicScheduler
    {
        class Item
        {
            public Action action;
            public int frame;
        }

        private List<Item> items = new List<Item>();
        private int loopIndex;

        public void Schedule(Action a, float seconds, string tag = "")
        {
            // Seconds become frames at TimeHelper.GameIndex, rounded up. At index 100, 0.5 s gives
            // frame 130 and 0.01 s gives frame 101.
            items.Add(new Item { action = a, frame = loopIndex + (int)Math.Ceiling(seconds * TimeHelper.GameIndex) });
        }

        public void OnLoginLoop(int index)
        {
            loopIndex = index;
            //执行中新加的动作留到以后；先移除再执行，出错时其余动作仍在列表里
            foreach (Item t in items.ToArray())
            {
                if (t.frame <= index && items.Remove(t))
                {
                    t.action();
                }
            }
        }
    }
}
