/*
 * Implements a generic FIFO queue over a circular array that doubles its capacity when full.
 * Enqueue writes at _tail, and Dequeue reads and clears the slot at _head. SetCapacity unrolls the
 * ring into a new array starting at index 0. Dequeue, Top and CheckObj do no emptiness or bounds
 * checks, so callers check Count() first.
 */
using UnityEngine;
using System;

public class MyQueue<T>
{
    private T[] _array;
    private int _head;       // First valid element in the queue
    /// <summary>
    /// In practice, the slot the next Enqueue writes to; it equals _head when the queue is empty or
    /// full.
    /// </summary>
    private int _tail;       // Last valid element in the queue
    private int _size;       // Number of elements.

    public MyQueue(int capacity)
    {
        _array = new T[capacity];
        _head = 0;
        _tail = 0;
        _size = 0;
    }

    public int Count()
    {
        return _size;
    }

    public void Enqueue(T item)
    {
        if (_size == _array.Length)
        {
            // Doubles via long arithmetic, e.g. 8 becomes 16. A queue created with capacity 0
            // stays at 0, and the write below then indexes an empty array.
            int newcapacity = (int)((long)_array.Length * (long)2);
            SetCapacity(newcapacity);
        }

        _array[_tail] = item;
        _tail = (_tail + 1) % _array.Length;
        _size++;
    }

    private void SetCapacity(int capacity)
    {
        T[] newarray = new T[capacity];
        // SetCapacity is only called when full, so _head == _tail and the else branch runs.
        // Example with length 4 and head 2: slots 2..3 go to 0..1, then 0..1 go to 2..3.
        if (_size > 0)
        {
            if (_head < _tail)
            {
                Array.Copy(_array, _head, newarray, 0, _size);
            }
            else
            {
                Array.Copy(_array, _head, newarray, 0, _array.Length - _head);
                Array.Copy(_array, 0, newarray, _array.Length - _head, _tail);
            }
        }
        _array = newarray;
        _head = 0;
        // After unrolling, the elements occupy 0.._size-1, so the next write goes at _size.
        _tail = (_size == capacity) ? 0 : _size;
    }

    /// <summary>
    /// On an empty queue this returns the default stored in the slot and makes _size negative.
    /// </summary>
    public T Dequeue()
    {
        T removed = _array[_head];
        // Clears the slot so the array does not keep the removed item alive.
        _array[_head] = default(T);
        _head = (_head + 1) % _array.Length;
        _size--;
        return removed;
    }

    public T Top()
    {
        return _array[_head];
    }

    public T CheckObj(int idx)
    {
        // idx counts from the front, so 0 is the same element as Top(); it is not checked against
        // _size.
        int realIdx = (_head + idx) % _array.Length;
        return _array[realIdx];
    }

    public void Clear()
    {
        // With _head == _tail, which covers both empty and full, the else branch clears from _head
        // to the end of the array and then up to _tail.
        if (_head < _tail)
            Array.Clear(_array, _head, _size);
        else
        {
            Array.Clear(_array, _head, _array.Length - _head);
            Array.Clear(_array, 0, _tail);
        }

        _head = 0;
        _tail = 0;
        _size = 0;
    }
}
