/*
 * Drives one entry of the level selection grid. Init labels the entry and greys it out when
 * locked. Click runs a short fade, then stores the chosen level, tears down the selection UI and
 * starts the menu-to-level transition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class LevelButton : MonoBehaviour
{
    public Text txt_Level;
    public Image img;
    public int level;
    public bool locked;
    [HideInInspector]
    public GameManager gameManager;
    [HideInInspector]
    public PackSelection packs;

    private MonoBehaviour mono;
    float timeForFade = 0.25f;

    void Start()
    {
        gameManager = GameManager.instance;
        packs = FindObjectOfType<PackSelection>();
        // The first MonoBehaviour on the GameManager object, passed to BeginTransition as the host
        // for its nested coroutines.
        mono = gameManager.GetComponent<MonoBehaviour>();
    }

    void Update()
    {

    }

    public void Init(int level, int unlockedLevel)
    {
        this.level = level;
        txt_Level.text = (level + 1).ToString();
        // Levels are zero based and shown one based: with unlockedLevel 2, level 3 shows "4" and
        // is locked. Init never sets locked back to false.
        if (unlockedLevel < level)
        {
            locked = true;
        }
        if (locked)
        {
            txt_Level.color = new Color32(150, 150, 150, 255);
            img.color = new Color32(120, 120, 120, 255);
        }
    }
    public void Click()
    {
        if (!locked)
            gameManager.screens = GameManager.Screens.level;
        // The sound and ActivateSwitchBtns run for locked levels too, while SelectLevel does
        // nothing for them.
        StartCoroutine(SelectLevel());
        gameManager.soundManager.PlayUITouch();
        gameManager.ActivateSwitchBtns();
    }

    IEnumerator SelectLevel()
    {
        if (!locked)
        {

            gameManager.uiButtons.FadeAnimation();
            yield return new WaitForSeconds(timeForFade);
            gameManager.playerData.CurrentLevel = level;
            PlayerPrefs.Save();
            packs.DeleteLevelSelectionButtons();
            packs.contentNiveis.gameObject.SetActive(false);
            packs.niveis = false;
            gameManager.objectFromMenu.SetActive(false);
            gameManager.packs.gameObject.SetActive(false);
            // Started on the GameManager, so the transition is not tied to this button, whose
            // selection list was just deleted.
            gameManager.StartCoroutine(gameManager.menuToLevelTransition.BeginTransition(mono, gameManager.playerData.CurrentLevel));
            gameManager.konamiManager.OnOffKonamiObjects();

            gameManager.screens = GameManager.Screens.level;
        }

    }
}
