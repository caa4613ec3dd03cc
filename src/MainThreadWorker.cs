using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs queued actions on Unity's main thread during Update.
/// </summary>
internal class MainThreadWorker : MonoBehaviour
{
    internal static MainThreadWorker Uworker;
    
    ConcurrentQueue<Action>UJobs = new ConcurrentQueue<Action>();

    void Awake()
    {
        // The last instance to wake replaces any earlier one as the shared worker.
        Uworker = this;
        Debug.Log("ready to do work!");
    }
    
    void Update()
    {
        // Drains everything queued before this frame; a job that throws stops the rest until the
        // next frame.
        while (UJobs.TryDequeue(out Action job))
        {
            job.Invoke();
        }
    }

    internal void AddJob(Action newJob)
    {
        // The queue is thread-safe, so callers on other threads may add jobs while Update drains it.
        UJobs.Enqueue(newJob);
        Debug.Log("added a job!");
    }
}
