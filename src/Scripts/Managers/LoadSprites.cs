/*
 * On Awake, reads the saved bottle, table and background names from PlayerPrefsData and assigns
 * the matching sprites from Resources subfolders to the three referenced renderers and images.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadSprites : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _bottleSprite;
    [SerializeField] private Image _tableSprite;
    [SerializeField] private Image _backgroundSprite;

    private void LoadBottle()
    {
        PlayerPrefsData.BottleData data = PlayerPrefsData.GetBottleData();

        // A name equal to string.Empty falls back to a default sprite name, and the table and
        // background follow the same rule.
        string path = data.Name == string.Empty ? "agua" : data.Name;

        // Resources.Load returns null when no sprite exists at the path, which leaves the renderer
        // without a sprite.
        Sprite sprite = Resources.Load<Sprite>("botellas/" + path);

        _bottleSprite.sprite = sprite;
    }

    private void LoadTable()
    {
        string path = PlayerPrefsData.GetTable() == string.Empty ? "mesa_01" : PlayerPrefsData.GetTable();

        Sprite sprite = Resources.Load<Sprite>("tables/" + path);

        _tableSprite.sprite = sprite;
    }

    private void LoadBackground()
    {
        string path = PlayerPrefsData.GetBackground() == string.Empty ? "fondo_01" : PlayerPrefsData.GetBackground();

        Sprite sprite = Resources.Load<Sprite>("backgrounds/" + path);

        _backgroundSprite.sprite = sprite;
    }

    private void Awake()
    {
        LoadBottle();//carga el sprite de la botella elegida
        LoadTable();//carga el fondo de pantalla de la mesa elegida
        LoadBackground();//carga el fondo de la escena elegido
    }
}
