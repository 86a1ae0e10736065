/*
 * Opens the box-opening canvas for a given kind of box. LoadCanvas picks the closed and opened
 * sprites for that kind and tells the OpenBox component which box is selected. It then shows the
 * canvas and, if a bottle is assigned, tells the bottle that the box panel is open. Two pairs of
 * kinds share artwork: caja_amarilla and caja_periodica use sprite index 0, and caja_roja and
 * caja_diaria use index 2.
 */
using UnityEngine;

public class LoadOpenBoxCanvas : MonoBehaviour
{
    [SerializeField] private GameObject openBoxCanvas;

    [SerializeField] private UnityEngine.UI.Image boxImage;

    [SerializeField] private UnityEngine.UI.Image boxCapImage;

    [SerializeField] private OpenBox openBoxManager;

    [SerializeField] private ThrowBottle bottle;

    [SerializeField] private Sprite[] boxesImages;

    [SerializeField] private Sprite[] boxesOpened;

    /// <summary>
    /// PlayerPrefsData stores only four of these kinds, each as its own small int code, so the
    /// enum's order is not what gets saved.
    /// </summary>
    public enum boxes
    {
        caja_amarilla, caja_azul, caja_diaria, caja_negra, caja_periodica, caja_roja, caja_purple, caja_verde
    };

    public void LoadCanvas(boxes box)
    {
        // caja_periodica and caja_diaria call the setters with the default true, while
        // caja_amarilla and caja_roja pass false, so boxSelected keeps the kind that was asked
        // for.
        switch (box)
        {
            case boxes.caja_amarilla:
                SetCajaAmarilla(false);
                break;
            case boxes.caja_periodica:
                SetCajaAmarilla();
                break;
            case boxes.caja_azul:
                SetCajaAzul();
                break;
            case boxes.caja_diaria:
                SetCajaRoja();
                break;
            case boxes.caja_roja:
                SetCajaRoja(false);
                break;
            case boxes.caja_verde:
                SetCajaVerde();
                break;
            case boxes.caja_negra:
                SetCajaNegra();
                break;
            case boxes.caja_purple:
                SetCajaPurple();
                break;
        }

        openBoxCanvas.gameObject.SetActive(true);
        // bottle may be left unassigned in the inspector; Unity's implicit bool check then skips
        // the call.
        if (bottle)
        {
            bottle.BoxPanelOpen(true);
        }
    }

    /// <summary>
    /// Both sprite arrays need entries at indexes 0 through 5, which are the indexes the setters
    /// below use.
    /// </summary>
    private void SetCajaAmarilla(bool periodic = true)
    {
        boxImage.sprite = boxesImages[0];
        boxCapImage.sprite = boxesOpened[0];
        openBoxManager.boxSelected = periodic ? boxes.caja_periodica : boxes.caja_amarilla;
    }

    private void SetCajaAzul()
    {
        boxImage.sprite = boxesImages[1];
        boxCapImage.sprite = boxesOpened[1];
        openBoxManager.boxSelected = boxes.caja_azul;
    }

    private void SetCajaRoja(bool periodic = true)
    {
        boxImage.sprite = boxesImages[2];
        boxCapImage.sprite = boxesOpened[2];
        openBoxManager.boxSelected = periodic ? boxes.caja_diaria : boxes.caja_roja;
    }

    private void SetCajaVerde()
    {
        // Sprite indexes follow the order of these setters, not the enum: caja_verde is index 3 in
        // the arrays but comes last in the enum.
        boxImage.sprite = boxesImages[3];
        boxCapImage.sprite = boxesOpened[3];
        openBoxManager.boxSelected = boxes.caja_verde;
    }

    private void SetCajaNegra()
    {
        boxImage.sprite = boxesImages[4];
        boxCapImage.sprite = boxesOpened[4];
        openBoxManager.boxSelected = boxes.caja_negra;
    }

    private void SetCajaPurple()
    {
        boxImage.sprite = boxesImages[5];
        boxCapImage.sprite = boxesOpened[5];
        openBoxManager.boxSelected = boxes.caja_purple;
    }
    
}
