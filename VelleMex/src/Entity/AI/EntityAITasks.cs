/*
 * Priority scheduler for an entity's AI tasks. Each update first stops running tasks that no
 * longer continue. It then starts idle tasks that are allowed and want to run, stopping any
 * running task whose mutex bits overlap the newcomer. Finally every running task gets one
 * UpdateTask call. Entries stay sorted by priority, so lower numbers are considered first.
 */
using System.Collections.Generic;

namespace VelleMex.Entity.AI
{
    /// <summary>
    /// Tasks by priority: a lower number runs first and displaces a higher one whose bits overlap
    /// </summary>
    public class EntityAITasks
    {
        private readonly List<Entry> list = new List<Entry>();

        public void AddTask(int priority, EntityAIBase task)
        {
            // Inserts after the last entry whose priority is not above the new one, which keeps
            // the list sorted and equal priorities in insertion order. For example, with
            // priorities 0, 1, 1, 3, a new 1 goes at index 3.
            list.Insert(list.FindLastIndex(e => e.priority <= priority) + 1, new Entry { priority = priority, task = task });
        }

        public void RemoveTask(EntityAIBase task)
        {
            // FindAll returns a separate list, so removing from list inside the loop is allowed.
            foreach (Entry entry in list.FindAll(e => e.task == task))
            {
                if (entry.running)
                {
                    task.ResetTask();
                }
                list.Remove(entry);
            }
        }

        public void OnUpdateTasks()
        {
            foreach (Entry entry in list)
            {
                if (entry.running)
                {
                    if (!entry.task.ContinueExecuting())
                    {
                        entry.task.ResetTask();
                        entry.running = false;
                    }
                }
                else if (CanUse(entry) && entry.task.ShouldExecute())
                {
                    // By CanUse, every running conflicting task here has a greater priority
                    // number, so only lower-priority tasks are stopped.
                    foreach (Entry other in list.FindAll(o => o.running && IsConflict(o, entry)))
                    {
                        other.task.ResetTask();
                        other.running = false;
                    }
                    entry.task.StartExecuting();
                    entry.running = true;
                }
            }
            // A second pass, so tasks started in this update also get their first UpdateTask in
            // the same tick.
            foreach (Entry entry in list)
            {
                if (entry.running)
                {
                    entry.task.UpdateTask();
                }
            }
        }

        /// <summary>
        /// No running task with a number not above it and overlapping bits is in the way
        /// </summary>
        private bool CanUse(Entry entry) => !list.Exists(o => o.running && o.priority <= entry.priority && IsConflict(o, entry));

        /// <summary>
        /// Excludes the entry itself, and tasks whose bits share nothing never conflict.
        /// </summary>
        private static bool IsConflict(Entry a, Entry b) => a != b && (a.task.GetMutexBits() & b.task.GetMutexBits()) != 0;

        private class Entry
        {
            public int priority;
            public EntityAIBase task;
            public bool running;
        }
    }
}
