using System.Collections.Generic;

/// <summary>
/// Every member locks the same private object, so calls from different threads never interleave.
/// </summary>
class ConcurrentQueue<T> {
    private Queue<T> queue;
    private readonly object syncLock = new object();

    public ConcurrentQueue() {
        this.queue = new Queue<T>();
    }

    /// <summary>
    /// Gets the number of objects currently in the queue
    /// </summary>
    public int Count {
        get {
            lock (this.syncLock) {
                return this.queue.Count;
            }
        }
    }

    /// <summary>
    /// gets the oldest object in the queue
    /// </summary>
    public T Peek() {
        lock (this.syncLock) {
            return this.queue.Peek();
        }
    }
    
    /// <summary>
    /// adds an item to the back of the queue
    /// </summary>
    public void Enqueue(T obj) {
        lock (this.syncLock) {
            this.queue.Enqueue(obj);
        }
    }

    /// <summary>
    /// removes the oldest item from the queue
    /// </summary>
    public T Dequeue() {
        // Throws on an empty queue; a prior Count check can be outdated by another thread's
        // Dequeue.
        lock (this.syncLock) {
            return this.queue.Dequeue();
        }
    }

    /// <summary>
    /// clears the queue
    /// </summary>
    public void Clear() {
        lock (this.syncLock) {
            this.queue.Clear();
        }
    }
    /// <summary>
    /// Returns an array of the objects in the queue
    /// </summary>
    public T[] CopyToArray() {
        lock (this.syncLock) {
            if (this.queue.Count == 0) {
                return new T[0];
            }

            // Snapshot taken under the lock, oldest item first; later queue changes don't affect
            // it.
            var objArray = new T[this.queue.Count];
            this.queue.CopyTo(objArray, 0);
            return objArray;
        }
    }

    /// <summary>
    /// Initializes the queue with IEnumerable values
    /// </summary>
    public static ConcurrentQueue<T> InitFromArray(IEnumerable<T> initValues) {
        var cq = new ConcurrentQueue<T>();

        // A null source gives an empty queue instead of throwing.
        if (initValues == null) {
            return cq;
        }
        foreach (var v in initValues) {
            cq.Enqueue(v);
        }

        return cq;
    }
}
