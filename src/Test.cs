/*
 * Adds two inspector context-menu actions that convert the bools array to numeral and back through
 * Com.
 */
using UnityEngine;

public class Test : MonoBehaviour {

    public bool[] bools;

    public int numeral;

	[ContextMenu("Bool to Num")]
	public void BoolToNum()
	{
        numeral = Com.BoolsToInt(bools);
	}

	[ContextMenu("Num to Bool")]
	public void NumToBool()
	{
        Com.IntToBools(bools, numeral);
	}
}
