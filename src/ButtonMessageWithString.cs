using UnityEngine;

/// <summary>
/// Sends a buttonpress call to a specific script
/// </summary>

public class ButtonMessageWithString : MonoBehaviour 
{
	public GameObject target;
	public string functionName;
	public string parameter;
	
			
	void OnClick()
    {
            // Does nothing without a target or with an empty method name.
            if (target != null && functionName != string.Empty)
                target.SendMessage(functionName, parameter, SendMessageOptions.DontRequireReceiver);
	}	
}
