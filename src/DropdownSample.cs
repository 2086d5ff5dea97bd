/*
 * On a button click, writes the current indices of two TextMeshPro dropdowns into a text label, or
 * an error message when nothing is selected.
 */
using UnityEngine;
using TMPro;

public class DropdownSample : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI text;
    
    [SerializeField]
    private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField]
    private TMP_Dropdown dropdownWithPlaceholder;

    public void OnButtonClick()
    {
        // Only the placeholder dropdown is checked; its value is -1 while no option is chosen,
        // which gives the error text.
        text.text = (dropdownWithPlaceholder.value > -1) ?
            "Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value : "Error: Please make a selection";
    }

}
