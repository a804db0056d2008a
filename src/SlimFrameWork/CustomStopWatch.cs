/*
 * Keeps stopwatches keyed by integer id in one static dictionary shared by all callers, and
 * reports elapsed times in milliseconds. Start is the only call that creates a watch. Stop,
 * Elapsed, Reset and Destory look up an existing watch and log a warning if the id is absent.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;

namespace SlimFrameWork
{
    public class CustomStopWatch
    {
        #region
        /// <summary>
        /// Each id maps to one stopwatch, and an entry stays here until Destory removes it.
        /// </summary>
        static Dictionary<int, Stopwatch> dicWatch = new Dictionary<int, Stopwatch>();

        /// <summary>
        /// Returns the stored watch. If the id is absent, it creates and stores a new stopped watch
        /// only when addnew is true, and otherwise returns null.
        /// </summary>
        static Stopwatch GetWatch(int id, bool addnew)
        {
            bool hasid = dicWatch.ContainsKey(id);

            Stopwatch watch = null;
            if (hasid)
            {
                watch = dicWatch[id];
            }
            else if (!hasid && addnew)
            {
                //不存在则新添加一个ID
                watch = new Stopwatch();
                dicWatch[id] = watch;
            }
            return watch;
        }
        /// <summary>
        /// 启动一个计时器，如果计时器已经在运行，就不再启动并给出警告提示
        /// </summary>
        public static void Start(int id)
        {
            Stopwatch watch = GetWatch(id, true);
            if (watch.IsRunning)
            {
                UnityEngine.Debug.LogWarning(id + "计时器已经在运行请先停止并Reset或者换一个新的ID！ ");
                return;
            }
            else
            {
                // A watch that was stopped without Reset resumes from its old total. For example,
                // one stopped at 200 ms keeps counting from 200.
                watch.Start();
            }

        }

        public static void Stop(int id)
        {
            Stopwatch watch = GetWatch(id, false);
            if (watch == null)
            {
                UnityEngine.Debug.LogWarning(id + " don't even existed!----in Stop function");
                return;
            }
            watch.Stop();
        }

        public static long Elapsed(int id)
        {
            // An unknown id returns 0, the same value as a new watch.
            long time = 0;
            Stopwatch watch = GetWatch(id, false);
            if (watch != null)
            {
                time = watch.ElapsedMilliseconds;
            }
            else
            {
                UnityEngine.Debug.LogWarning(id + " 计时器并不存在！——————in Elapsed function");
            }
            return time;
        }

        public static void Reset(int id)
        {
            Stopwatch watch = GetWatch(id, false);
            if (watch != null)
            {
                watch.Reset();
            }
            else
            {
                UnityEngine.Debug.LogWarning(id + " 计时器并不存在！——————in Reset function");
            }
        }

        public static void Destory(int id)
        {
            Stopwatch watch = GetWatch(id, false);
            if (watch != null)
            {
                watch.Stop();
                // After removal, Start with this id builds a new watch that starts from zero.
                dicWatch.Remove(id);
            }
            else
            {
                UnityEngine.Debug.LogWarning(id + " 计时器并不存在！-----in Destory function");
            }
        }

        #endregion
    }
}
