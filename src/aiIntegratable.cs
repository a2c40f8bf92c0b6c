using UnityEngine;

public class aiIntegratable : MonoBehaviour {

    public string functionEngage;

    private bool isControlled = false;
    private bool isTaken = false;
    private GameObject master;

    public void AiEngage(GameObject _target)
    {
        isControlled = true;
        gameObject.SendMessage(functionEngage, _target, SendMessageOptions.DontRequireReceiver);
    }

    public bool AiIsControlled()
    {
        return isControlled;
    }

    public void AiSetIsControlled(bool _a)
    {
        isControlled = _a;
    }

    public void AiSetIsTaken(bool _a)
    {
        isTaken = _a;
    }

    public void AiSetOwner(GameObject _p)
    {
        master = _p;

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
