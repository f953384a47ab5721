/*
 * Declares the operations a generic stack type must provide; it holds no state or behaviour of its
 * own.
 */
using System.Collections.Generic;

/// <summary>
/// A last-in, first-out collection.
/// </summary>
public interface IStack<T>
{
	int count { get; }
	bool isEmpty { get; }
	void addRange(IEnumerable<T> p_collection);
	void push(T p_item);
	T pop();
	T peek();
	bool contains(T p_item);
	void clear();
	List<T> toList();
	T[] toArray();
	void dispose();
}
