using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The prologue scene: a tap marks the prologue as seen, so the splash skips it from then on,
/// and opens the game scene.
/// </summary>
public class csPrologue : MonoBehaviour
{
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            csData.Inst.Set(csWords.PROLOGUE, true);
            SceneManager.LoadScene(2);
        }
    }
}
