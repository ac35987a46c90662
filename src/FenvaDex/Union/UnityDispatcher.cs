/*
 * Moves callbacks onto Unity's main thread. LGCoreBaseService.Init calls Init before the SDK
 * starts, then any thread may call PostTask to add an Action to the shared static list. Each
 * Update of the dispatcher object takes the whole list under _lock and runs it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FenvaDex.Union
{
    /// <summary>
    /// 主线程派发器：Java 回调不在 Unity 主线程上，PostTask 只把任务排进队列，
    /// 由挂在自己 GameObject 上的 Update 在之后的帧里于主线程执行。
    /// </summary>
    public class UnityDispatcher : MonoBehaviour
    {
        private static readonly object _lock = new object();
        private static readonly List<Action> _tasks = new List<Action>();
        private static UnityDispatcher _instance;

        /// <summary>
        /// 在主线程上创建派发器（SDK 初始化时调用，早于任何回调）。
        /// </summary>
        public static void Init()
        {
            if (_instance == null)
            {
                _instance = new GameObject("UnityDispatcher").AddComponent<UnityDispatcher>();
            }
        }

        /// <summary>
        /// 投递任务到主线程。场景清空后派发器不在时先重建。
        /// </summary>
        public static void PostTask(Action task)
        {
            Init();
            lock (_lock)
            {
                _tasks.Add(task);
            }
        }

        /// <summary>
        /// 执行时投递的新任务留到下一帧。
        /// </summary>
        private void Update()
        {
            Action[] tasks;
            lock (_lock)
            {
                // Copying and then clearing inside the lock lets the tasks run outside it. A task
                // that calls PostTask adds to the emptied list rather than the array being
                // enumerated.
                tasks = _tasks.ToArray();
                _tasks.Clear();
            }
            foreach (Action task in tasks)
            {
                // An exception here ends this frame's loop, and the tasks after it in the copied
                // array are lost because the list was already cleared.
                task();
            }
        }
    }
}
