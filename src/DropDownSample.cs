/*
 * Writes both dropdowns' selected indices into a text label when a button is clicked.
 */
using UnityEngine;
using TMPro;

public class DropdownSample : MonoBehaviour

{

    [SerializeField]
    private TextMeshProUGUI text ;

    [SerializeField]
    private TMP_Dropdown dropdownWithoutPlaceholder;

    [SerializeField]
    private TMP_Dropdown dropdownWithPlaceholder;

    public void OnButtonClick()

    {

        // Only the placeholder dropdown is tested, and a value of -1 there shows the error message
        // instead.
        text.text = dropdownWithPlaceholder.value > -1 ? "Selected values:\n" + dropdownWithoutPlaceholder.value.ToString() + " - " +  dropdownWithPlaceholder.value.ToString() : "Error: Please make a selection";

    }

}
