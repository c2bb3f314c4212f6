namespace Network
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;

	// Message queue base class
    public class MessageQueue : MonoBehaviour
	{
		// Message queue
		protected Queue<Message> Queue;		// Message queue
		protected Coroutine Processor;		// Message processor
		protected Coroutine MessageBeingProcessed;	// Message being processed
		
		// Awake
		public void Awake()
		{
			// Created in Awake, so Enqueue and Count must not be called on this component before
			// Awake runs.
			Queue = new Queue<Message>();
		}
		
		// Start
		public void Start()
		{
		}
		
		// On enable
		public void OnEnable()
		{
		}
			
		// On disable
		public void OnDisable()
		{
		}
		
		// On destroy
		public void OnDestroy()
		{
		}
		
		// Message processor
		protected virtual IEnumerator Process()
		{
			// Handles one message at a time, and waits on a message that Enqueue started directly
			// before reading the queue.
			while (true) 
			{
				if (MessageBeingProcessed != null) 
				{
					// Yielding a Coroutine resumes this loop only when that message's coroutine
					// has finished.
					yield return MessageBeingProcessed;
					MessageBeingProcessed = null;
					continue;
				}

                // Check queue
                if (Count() > 0)
                {
                    // Send message
                    Message msg = Queue.Dequeue();
                    MessageBeingProcessed = msg.Send();
                    yield return MessageBeingProcessed;
                    MessageBeingProcessed = null;
				}
                else
                {   // Queue is empty, wait
                    yield return null;
                }
			}
		}
		
		// Run
		public virtual void Run()
		{
			if (Processor == null) 
			{
				// Started by name, because GracefulStop stops it with StopCoroutine("Process"),
				// and that only works for coroutines started by string.
				Processor = StartCoroutine("Process");
			}
		}
		
		// Stop processing messages NOW
		public virtual void Stop()
		{
			if (Processor != null) 
			{
				// This stops every coroutine started from this component, and Clear then drops the
				// queued messages without sending them.
				StopAllCoroutines();
				MessageBeingProcessed = null;
				Processor = null;	
				Clear();
			}
		}
		
		// Stop queue processing (the message being processed will be finished)
		public virtual IEnumerator GracefulStop()
		{
			if (Processor != null) 
			{
				// Stop sending messages
				StopCoroutine("Process");
				
				// Wait for the message being processed
				if (MessageBeingProcessed != null) 
				{
					yield return MessageBeingProcessed;
				}
				
				// Queued messages are kept. A later Run starts a new Process, which resumes from
				// them.
				Processor = null;	
			}
		}
		
		// Get number of messages in queue
		public virtual int Count()
		{
            return Queue.Count();
		}
		
		// Clean queue
		public virtual void Clear()
		{
			Queue.Clear();
		}

        // Add a message to queue
        public virtual void Enqueue(Message msg)
		{
            // A message can be sent here even before Run has been called. Process then waits on it
            // before taking the next one from the queue.
            if (Count() == 0 && MessageBeingProcessed == null)
            {   // If queue is empty and there is no running messages, send this message immediately
                MessageBeingProcessed = msg.Send();
            }
            else
            {
                Queue.Enqueue(msg);
            }
		}
	}
}
