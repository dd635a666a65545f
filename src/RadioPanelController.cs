/*
 * Makes a set of child buttons behave like radio buttons. The tapped button is made
 * non-interactable to mark it as selected, the others are re-enabled, and listeners receive the
 * selected button's GameObject. Initialize must be called after the buttons exist: it selects the
 * first button, and from then on every re-enable of the panel raises PanelActivated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The radio controller that handles the buttons that are inside a radio panel.
/// </summary>
public class RadioPanelController : CustomMonoBehaviour
{
    private bool isInitialized;

    public List<Button> Buttons { get; private set; }

    public event Action<GameObject> SelectionChanged;
    public event Action PanelActivated;

    private void OnEnable()
    {
        // Before Initialize has run, enabling the panel raises nothing.
        if (!isInitialized)
        {
            return;
        }

        if (PanelActivated != null)
        {
            PanelActivated.Invoke();
        }
    }

    public void Initialize ()
    {
        Buttons = new List<Button>();
        // This overload collects only buttons on active objects.
        GetComponentsInChildren<Button>(Buttons);

        for (int i = 0; i < Buttons.Count; i++)
        {
            var button = Buttons[i];

            // button is declared inside the loop body, so each lambda captures its own button.
            button.onClick.AddListener(() => OnTapped(button));
        }

        if (Buttons.Count > 0)
        {
            // Clicking the first button selects it and raises SelectionChanged, so listeners must
            // subscribe before Initialize is called.
            Buttons[0].onClick.Invoke();
        }

        isInitialized = true;
    }

    public void OnTapped (Button senderButton)
    {
        for(int i = 0; i < Buttons.Count; i++)
        {
            var button = Buttons[i];
            if (button == senderButton)
            {
                button.interactable = false; 
            }
            else
            {
                button.interactable = true;
            }
        }

        if (SelectionChanged != null)
        {
            SelectionChanged.Invoke(senderButton.gameObject);
        }
    }
}
