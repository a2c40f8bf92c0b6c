/*
 * Holds an AI control flag, a taken flag and an owner for its GameObject; AiEngage sets control
 * and sends the target to whichever method functionEngage names on that same object. The taken
 * flag and owner are only stored and returned here.
 */
using UnityEngine;

public class aiIntegratable : MonoBehaviour {

    public string functionEngage;

    private bool isControlled = false;
    private bool isTaken = false;
    private GameObject master;

    public void AiEngage(GameObject target)
    {
        isControlled = true;
        gameObject.SendMessage(functionEngage, target, SendMessageOptions.DontRequireReceiver);
    }

    public bool AiIsControlled()
    {
        return isControlled;
    }

    public void AiSetIsControlled(bool controlled)
    {
        isControlled = controlled;
    }

    public void AiSetIsTaken(bool taken)
    {
        isTaken = taken;
    }

    public void AiSetOwner(GameObject owner)
    {
        master = owner;

    }

    public GameObject AiGetOwner()
    {
        return master;
    }

    public bool AiIsTaken()
    {
        return isTaken;
    }

    public void AiRequestTarget()
    {
        
    }
}
