using UnityEngine;
using static ConstantVariables;

[System.Serializable]
public class AdSequence 
{
   /// <summary>
   /// Not serialized because it is private, so it starts at zero each run.
   /// </summary>
   private int count = 0;
    public AdNetwork[] adSequence;

    [Tooltip("Ad Network to use in case admob and Unity ads cannot be shown.")]
    public bool skipFirst = true;


    private bool isFirst = true;
    /// <summary>
    /// For first call, it returns True otherwise false.
    /// </summary>
    public bool IsFirst { get {
            // Reading this property clears the flag, so only the first read returns true.
            bool wasFirst = isFirst;
            isFirst = false;
            return wasFirst;
        } }

    /// <summary>
    /// Property to get and set counter.
    /// </summary>
    public int Count
    {
        get
        {
            return count;
        }
        set
        {
            count = value;
        }
    }

}
