using UnityEngine;

public class RandomArray
{
	private int[] m_values;
	private int m_totalInt;

	public RandomArray(int[] p_values)
	{
		m_values = p_values;
		
		//cache total int
		calculateTotalInt ();
	}
	
	public RandomArray(int p_size)
	{
		m_values = new int[p_size];
		for (int i = 0; i < p_size; i++) {
			m_values[i] = 1;
		}
		
		//cache total int
		calculateTotalInt ();
	}
	
	public int size{
		get{
			return m_values.Length;
		}
	}

	/// <summary>
	/// Weighted pick that returns an index with chance weight divided by total. It returns -1 when
	/// there are no values or no weight and 0 when there is one. For example, with weights {1,3} and rand 2, 2
	/// minus 1 is 1 and 1 minus 3 is below zero, so index 1 is picked.
	/// </summary>
	public int rand()
	{
		//check if we have values to randomize
		if (m_values == null || m_values.Length == 0) {
			return -1;
		}
		
		//check if return the first one without calculate
		if (m_values.Length == 1) {
			return 0;		
		}
		
		//should give us random at restricted area
		int rand = Random.Range(0,m_totalInt);
		
		int i = 0;
		int length = m_values.Length;
		
		//looking for which index of the m_values is the winner
		for(i = 0; i < length; i++) {
			rand-= m_values[i];
			
			//when it gets negative that means it meets the weight for this i
			if(rand < 0) {
				return i;
			}
		}
		
		// Reached only when the weights sum to zero or less: nothing can be picked.
		return -1;
	}
	
    /* <summary>
     * Setter and getter for the weights of the random array
     * </summary>
     */
	public int this[int p_index]
	{
		get{
			return m_values[p_index];
		}
		// Setting a weight recomputes the cached total.
		set{
			m_values[p_index] = value;

			calculateTotalInt ();
		}
	}

	private void calculateTotalInt()
	{
		m_totalInt = 0;
		if (m_values != null) {
			for (int i = 0; i < m_values.Length; i++) {
				m_totalInt+=m_values[i];
			}
		}
	}
}
