using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stack stored in a list with the top at index 0, so push and pop shift every element.
/// </summary>
[Serializable]
public class CustomStack<T> : IStack<T>
{
	[SerializeField]
	private List<T> m_stackList;
	public int count
	{
		get 
		{
			return m_stackList.Count;
		}
	}

	public bool isEmpty
	{
		get 
		{
			return m_stackList.Count <= 0;
		}
	}

	public CustomStack() {

		m_stackList = new List<T> ();
	}

	public CustomStack(IEnumerable<T> p_collection) {
		
		m_stackList = new List<T> (p_collection);
	}

    public void addRange(IEnumerable<T> p_collection)
    {
		if(m_stackList == null || p_collection == null)
		{
			return;
		}

		m_stackList.AddRange (p_collection);
    }

	public void push(T p_item)
	{
		// Null items are silently not pushed.
		if (m_stackList == null || p_item == null) 
		{
			return;		
		}

		//push item to the top of the stack
		m_stackList.Insert (0, p_item);
	}

	// returns the element on the top of the stack and removes it from the stack
	public T pop()
	{
		// An empty or disposed stack returns default(T) instead of throwing, so a null result does
		// not mean the top item was null.
		if (m_stackList == null || count <= 0) 
		{
			return default(T);
		}

		//removes the item from the top of the stack
		T item = m_stackList[0];
		m_stackList.RemoveAt (0);
		
		return item;
	}

	// returns the element on the top of the stack
	public T peek()
	{
		if (m_stackList == null || count <= 0) 
		{
			return default(T);
		}

		return m_stackList [0];
	}

	/// <summary>
	/// Matches by reference only, so equal value-type items are never found.
	/// </summary>
	public bool contains(T p_item)
	{
		T item = p_item;
		if (item == null || p_item == null) 
		{
			return false;		
		}

		for (int i = 0; i < m_stackList.Count; i++) {
			if(object.ReferenceEquals(m_stackList[i], item))
			{
				return true;
			}
		}

		return false;
	}

	//clears the entire stack
	public void clear()
	{
		if (m_stackList == null) 
		{
			return;
		}

		m_stackList.Clear ();
	}

	//returns the stack as a list
	public List<T> toList()
	{
		// Returns the internal list itself, ordered top first.
		return m_stackList;
	}

	//returns the stack as an array
	public T[] toArray()
	{
		return m_stackList.ToArray ();
	}

	//disposes the current variable and all referenced variables
	public void dispose()
	{
		// After this, count, isEmpty and toArray throw, while push, pop and peek return quietly.
		m_stackList = null;
	}
}
