/*
 * Shows one pack's name and solved-level count, greying it out when locked. A click switches to
 * level selection, plays a touch sound, fades the UI and builds the pack's levels once the fade
 * ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PackButton : MonoBehaviour
{
    public Text txt_Name;
    public Text txt_Levels;
    public Image img;
    public int id;
    public bool locked;
    private GameManager gameManager;
    float timeOfFade = 0.25f;

    void Start()
    {
        gameManager = GameManager.GetInstance();
    }

    void Update()
    {

    }

    public void Init(string nome, int id, int nNiveis, int unlockedLevel)
    {
        int nivelSolvidos = 0;
        this.id = id;
        // Levels are counted in blocks of 20 per pack, so reaching the next block's start counts
        // every level here as solved.
        if (unlockedLevel >= 20 * (id + 1))
        {
            nivelSolvidos = nNiveis;
        }
        else
        {
            // With id 1, unlockedLevel 25 gives 25 - 20 + 1 = 6, while unlockedLevel 19 gives 0
            // and locks the pack.
            nivelSolvidos = unlockedLevel - 20 * id + 1;
            if (nivelSolvidos <= 0)
            {
                nivelSolvidos = 0;
                locked = true;
            }
        }

        if (locked)
        {
            txt_Name.color = new Color32(150, 150, 150, 255);
            txt_Levels.color = new Color32(150, 150, 150, 255);
            img.color = new Color32(120, 120, 120, 255);
        }
        txt_Levels.text = nivelSolvidos + "/" + nNiveis;
        txt_Name.text = nome;
    }
    public void Clicar()
    {
        gameManager.screens = GameManager.Screens.levelSelection;
        StartCoroutine(InitLevels(id));
        gameManager.soundManager.PlayUITouch();
    }

    IEnumerator InitLevels(int id)
    {
        if (!locked)
        {
            gameManager.uiButtons.FadeAnimation();
            // Waiting the fade length lets the fade play before the levels are built.
            yield return new WaitForSeconds(timeOfFade);
            PackSelection.packsScript.InitLevels(id);
        }
    }
}
