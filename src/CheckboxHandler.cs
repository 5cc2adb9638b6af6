//A script that controls the checkboxes for custom parents. 

using UnityEngine;


public class CheckboxHandler : MonoBehaviour 
{
	public UISprite checkmark;


    void OnClick()
    {
        // The checkmark sprite's visibility is the checkbox state; each click toggles it.
        checkmark.enabled = !checkmark.enabled;
    }
    public void SetCheckbox(bool isChecked)
    {
        checkmark.enabled = isChecked;
    } 

}
