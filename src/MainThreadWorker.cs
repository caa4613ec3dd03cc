using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs queued actions on Unity's main thread during Update.
/// </summary>
internal class MainThreadWorker : MonoBehaviour
{
    internal static MainThreadWorker Uworker;
    
    Queue<Action>UJobs = new Queue<Action>();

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
        while (UJobs.Count > 0)
        {
            UJobs.Dequeue().Invoke();
        }
    }

    internal void AddJob(Action newJob)
    {
        // Queue is not synchronized, so callers on other threads share it without locking.
        UJobs.Enqueue(newJob);
        Debug.Log("added a job!");
    }
}
