/*
 * Recycles objects of a type that has a parameterless constructor, running each operation under
 * one lock object. Get returns a queued item, or else builds a new one and counts it. Put queues a
 * returned item while the count is below the limit; otherwise it disposes the item if it is
 * disposable and lowers the count.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Inside this class, NStream names the type parameter, not the NStream class.
/// </summary>
public sealed class NStreamPool<NStream> : IDisposable where NStream : new()
{
    private readonly int size;
    private readonly object locker;
    private readonly Queue<NStream> queue;
    private int count;
	
	
    public NStreamPool( int size )
    {
        if( size <= 0 )
        {
            throw new System.ArgumentOutOfRangeException( "size", size, "The size of the pool must be greater than zero." );
        }
		
        this.size = size;
        locker = new object();
        queue = new Queue<NStream>();
    }
	
    public NStream Get()
    {
        lock( locker )
        {
            if( queue.Count > 0 )
            {
                return queue.Dequeue();
            }
			
            ++count; 
			
            return new NStream();
        }
    }
	
    public void Put( NStream item )
    {
        lock( locker )
        {
            if( count < size )
            {
                queue.Enqueue( item ); 
            }
            else
            {
							
                using( item as IDisposable ) {--count;}
            }
        }
    }

    /// <summary>
    /// Empties the queue, disposing each queued item that implements IDisposable, and zeroes the
    /// count; items still on loan are not tracked.
    /// </summary>
    public void Dispose()
    {
        lock( locker )
        {
            count = 0;
			
            while( queue.Count > 0 )
            {
                using( queue.Dequeue() as IDisposable ){}
            }
        }
    }
}
