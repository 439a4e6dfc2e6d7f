/*
 * Shows one tutorial sticky note at a time on its own canvas. DisplayTutorial fills the title,
 * body and icon from a fixed set of names, calls Manager's TutorialPauseUnpause, plays a sound and
 * shows the canvas. HideTutorial makes the same pause call again, refreshes GameLoop highlighting
 * and hides the canvas. The enabled state of TutCanvas is the only guard, so a request while a
 * note is open is ignored. DisplayTutorialDelayed wraps the same call behind a wait, and
 * ResetTutorialFlags clears the per-tutorial flags in Manager.PlayerProgress.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;

public class TutorialManager : MonoBehaviour {

  [SerializeField] Canvas TutCanvas;
  [SerializeField] TextMeshProUGUI TutTitle;
  [SerializeField] TextMeshProUGUI TutText;
  [SerializeField] Image TutIcon;

  /// <summary>
  /// Icons are chosen per case rather than by matching names: Welcome shows IntelSprite and War
  /// Chests shows UpgradeSprite.
  /// </summary>
  [SerializeField] Sprite ArmySprite;
  [SerializeField] Sprite IntelSprite;
  [SerializeField] Sprite BlitzSprite;
  [SerializeField] Sprite UpgradeSprite;
  [SerializeField] Sprite MissionSprite;
  [SerializeField] Sprite ScoreSprite;
  [SerializeField] Sprite ReferencesSprite;
  [SerializeField] Sprite AsktheArmySprite;
  [SerializeField] Sprite DinoSprite;

  public void DisplayTutorial(string tutorialName) {

    // Checking the canvas first keeps TutorialPauseUnpause to one call per opened note, matching
    // the single call in HideTutorial.
    if(!TutCanvas.enabled) {
      // The title defaults to the requested name; the Dino Dictator, References and AsktheArmy
      // cases overwrite it with display text.
      TutTitle.text = tutorialName;

      TutCanvas.enabled = true;
      Manager.Instance.TutorialPauseUnpause();

      switch(tutorialName) {
        case "Armies":
          TutText.text = "Oh dear, one of your <b>armies</b> wandered off.\n\nIf you run out of armies, you lose! \n\nYou can gain armies from <b>upgrades</b> and certain <b>trivia questions</b>.";
          TutIcon.sprite = ArmySprite;
          break;
        case "Welcome":
          TutText.text = "Your goal is simple: <b>conquer the world!</b> \n\nTo conquer a country, type its name and press <b>enter</b>.\n\nIf you're stuck you can use <b>Intel</b> to reveal some letters.";
          TutIcon.sprite = IntelSprite;
          break;
        case "Score":
          TutText.text = "<b>Reparations</b> are the war damages you have caused, in billions. In other words, this is your <b>score</b>!\n\nYou gain 100 billion war debt when you conquer a country, and 50 billion when you get a trivia question correct.\n\nWith consecutive correct answers, you can increase your <b>score multiplier</b>.";
          TutIcon.sprite = ScoreSprite;
          break;
        case "BlitzCraig":
          TutText.text = "You now have access to what our glorious leader calls a <b>BlitzCraig</b>. \n\nWhen you start the BlitzCraig, you will have a limited time to conquer as many countries as possible through <b>mutlichoice questions</b>.";
          TutIcon.sprite = BlitzSprite;
          break;
        case "Dino Dictator":
          TutTitle.text = "The Dino Dictator";
          TutText.text = "If the <b>Dino Dictator</b> takes over enough countries, you'll be overrun! \n\nQuickly <b>conquer his countries</b> and answer the trivia question to defeat him.";
          TutIcon.sprite = DinoSprite;
          break;
        case "Missions":
          TutText.text = "You are being assigned a <b>mission</b>!\n\nIf you conquer all the countries that the mission requires, you get a <b>sweet reward</b>.";
          TutIcon.sprite = MissionSprite;
          break;
        case "War Chests":
          TutText.text = "Conquer countries with chest icons to gain <b>war chests</b>. \n\nWar chests can provide extra <b>armies</b>, <b>intel</b>, and much more.";
          TutIcon.sprite = UpgradeSprite;
          break;
        case "References":
          TutText.text = "Any countries you conquer will be added to the <b>discovered country list</b>. \n\nThis list will persist between games.";
          TutTitle.text = "Discovered Countries";
          TutIcon.sprite = ReferencesSprite;
          break;
        case "AsktheArmy":
          TutText.text = "If you're stuck wihout intel, you can <b>Ask the Army</b>. They will give you their best four suggestions for a country name. \n\nDon't pick the wrong suggestion though, or you'll <b>lose two armies!</b>\n\nYou can't Ask the Army about countries you've already looked at.";
          TutTitle.text = "Ask the Army";
          
          TutIcon.sprite = AsktheArmySprite;
          break;

        // An unknown name is only logged; the title, pause call and canvas state have already been
        // set above.
        default:
          Debug.Log("No such tutorial found as " + tutorialName);
          break;
      }
      AudioManager.instance.Play("StickyNote");

      TutCanvas.enabled = true;
    }
  }
  
  /// <summary>
  /// Runs as a coroutine on this component. After the wait, StopAllCoroutines cancels this
  /// component's other coroutines, such as other delayed tutorials still waiting. The canvas is
  /// checked again because a note may have opened during the wait.
  /// </summary>
  public IEnumerator DisplayTutorialDelayed(float delay, string stringTutorialName) {
    yield return new WaitForSeconds(delay);
    StopAllCoroutines();
    if(!TutCanvas.enabled) {
      DisplayTutorial(stringTutorialName);
    }
  }

  /// <summary>
  /// The TutorialPauseUnpause call pairs with the one in DisplayTutorial, and highlighting is
  /// refreshed before the canvas hides.
  /// </summary>
  public void HideTutorial() {
    Manager.Instance.TutorialPauseUnpause();
    GameLoop.Instance.UpdateHightlighting();
    TutCanvas.enabled = false;
  }

  /// <summary>
  /// Clears the nine per-tutorial flags held in Manager.PlayerProgress, one for each case
  /// DisplayTutorial handles.
  /// </summary>
  public void ResetTutorialFlags() {
    Manager.PlayerProgress.WelcomeTutFlag = false;
    Manager.PlayerProgress.ArmyTutFlag = false;
    Manager.PlayerProgress.BlitzTutFlag = false;
    Manager.PlayerProgress.UpgradeTutFlag = false;
    Manager.PlayerProgress.MissionTutFlag = false;
    Manager.PlayerProgress.ScoreTutFlag = false;
    Manager.PlayerProgress.ReferencesTutFlag = false;
    Manager.PlayerProgress.AsktheArmyFlag = false;
    Manager.PlayerProgress.DinosaurTutFlag = false;    
  }
}
