using UnityEngine;

public class Test : MonoBehaviour {

    public bool[] bools;

    public int numeral;

	[ContextMenu("Bool to Num")]
	public void BoolToNum()
	{
        numeral = BoolsToInt(bools);
	}

	[ContextMenu("Num to Bool")]
	public void NumToBool()
	{
        IntToBools(bools, numeral);
	}

    /// <summary>
    /// Bit i mirrors bools[i]; for example, {true, false, true} maps to 5. Shifts wrap past 32
    /// entries, so index 32 reuses bit 0.
    /// </summary>
    private int BoolsToInt(bool[] bools)
    {
        int num = 0x00;

        for (int i=0; i<bools.Length; ++i)
        {
            if(bools[i])
            { 
                num |= (1 << i);
            }
        }

        return num;
    }

    private void IntToBools(bool[] bools, int numeral)
    {
        for(int i=0; i< bools.Length; ++i)
        {
            bools[i] = (((numeral >> i) & (0x01)) == 1);
        }
    }
}
