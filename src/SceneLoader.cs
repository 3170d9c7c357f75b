using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Класс для подгрузки уровня и загрузочный экран
/// </summary>

public class SceneLoader : MonoBehaviour
{
    public int sceneId=0;//Id нужного уровня
    public Image loadingProcess;//Картинка заполнения загрузочной полоски
    public bool isLoading;

    private AsyncOperation asyncLoad;//чтобы отследить прогресс загрузки
    public GameObject loadScreen;//Загрузочный экран

    private void Update()
    {
        // asyncLoad stays null until LoadDrive runs, so the bar is left alone before loading
        // starts.
        if (isLoading && asyncLoad!=null)
        {
            loadingProcess.fillAmount = asyncLoad.progress;
        }
    }

    /// <summary>
    /// Загрузить первый уровень
    /// </summary>
    public void LoadDrive()
    {
        loadScreen.SetActive(true);
        isLoading = true;
        // The operation is kept so Update can copy its 0..1 progress into the bar each frame.
        asyncLoad = SceneManager.LoadSceneAsync(2);
    }
}
