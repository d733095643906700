/*
 * Deactivates the GameObject holding this component, and its children, when HIDETEXT runs.
 */
using UnityEngine;

public class HIDETHIS: MonoBehaviour
{
    private void HIDETEXT()
    { 
        gameObject.SetActive(false);
    }
    private void Update()
    { 
    }
}
