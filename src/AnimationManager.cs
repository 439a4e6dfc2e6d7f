/*
 * Drives the HUD, side-panel, siren and flag animators through named triggers and states. Public
 * bool flags track which panels are shown, so a repeated show or hide call does not fire the
 * transition again. Two methods are coroutines and have to be run with StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationManager : MonoBehaviour
{
    [SerializeField] GameObject Explosion;
    [SerializeField] Animator SirenAnimator;
    [SerializeField] Animator HUDAnimator;
    [SerializeField] Animator SidePanelAnimator;
    [SerializeField] Animator FlagAnimator;

    /// <summary>
    /// These flags record the state these methods last requested and decide whether the next call
    /// fires a transition.
    /// </summary>
    public bool SuperPanelDropped = false;
    public bool WarningPanelDropped = false;
    public bool ReferencePanelOnscreen = false;
    public bool QuestionsRaised = false;
    public bool SelectCountryPanelVisible = false;

    /// <summary>
    /// Number of explosions spawned per superweapon burst.
    /// </summary>
    int ExplosionsCount = 20;

    /// <summary>
    /// Spawns ExplosionsCount explosions at one position under the OverlayLayer object, with a
    /// random 5–100 ms gap after each, so 20 explosions take about 0.1 to 2 seconds. The layer is
    /// looked up by name on every iteration.
    /// </summary>
    public IEnumerator GenerateSuperweaponExplosions(Vector2 pos)
    {
        for (int i = 0; i < ExplosionsCount; i++)
        {
            GameObject bang = Instantiate(Explosion, GameObject.Find("OverlayLayer").transform);
            bang.transform.position = pos;
            yield return new WaitForSeconds(Random.Range(0.005f, 0.1f));
        }
    }

    public void ToggleSirenAnimation(bool TurnOn)
    {
        // When the siren animator is inactive the call does nothing, so no trigger is left
        // pending.
        if(SirenAnimator.isActiveAndEnabled)
        {
            if (TurnOn)
            {
                SirenAnimator.SetTrigger("SirenOn");
            }
            else
            {
                SirenAnimator.SetTrigger("SirenOff");
            }
        }
    }

    /// <summary>
    /// StatType is matched by exact string; "Both" has only a gained animation and ignores
    /// StatGained, and any other string plays nothing.
    /// </summary>
    public void PlayStatChangeAnimation(bool StatGained, string StatType)
    {
        if (StatType == "Army")
        {
            if (StatGained)
            {
                HUDAnimator.SetTrigger("ArmyStatGained");
            }
            else
            {
                HUDAnimator.SetTrigger("ArmyStatLost");
            }
        }
        else if (StatType == "Intel")
        {
            if (StatGained)
            {
                HUDAnimator.SetTrigger("IntelStatGained");
            }
            else
            {
                HUDAnimator.SetTrigger("IntelStatLost");
            }
        }
        else if(StatType == "Both")
        {
            HUDAnimator.SetTrigger("IntelAndArmyGained");
        }
    }

    public void RaiseFlag()
    {
        FlagAnimator.SetTrigger("RaiseFlag");
    }

    public void DropSuperweaponPanel()
    {
        // Toggle: the flag flips after each call, so the first call lowers the panel and the next
        // raises it.
        if (!SuperPanelDropped)
        {
            SidePanelAnimator.SetTrigger("MissionPanelDown");
        }
        else
        {
            SidePanelAnimator.SetTrigger("MissionPanelUp");
        }

        SuperPanelDropped = !SuperPanelDropped;
    }

    public void ForceRaiseSuperweaponPanel()
    {
        // Plays the raise state directly on the HUD animator and leaves SuperPanelDropped
        // unchanged.
        HUDAnimator.Play("SuperWepRaise");
    }

    /// <summary>
    /// The siren turns on for every call, even if the panel is already down. After 3 seconds the
    /// panel is raised and the siren stopped unless StayDropped is true. A later call with
    /// StayDropped false also clears a panel left down by an earlier call.
    /// </summary>
    public IEnumerator DropEnemyWarningPanel(bool StayDropped)
    {
        ToggleSirenAnimation(true);
        if (!WarningPanelDropped)
        {
           HUDAnimator.Play("DropWarningPanel");
           WarningPanelDropped = true;
        }

        yield return new WaitForSeconds(3);

        if (!StayDropped && WarningPanelDropped)
        {
            ToggleSirenAnimation(false);
            HUDAnimator.Play("RaiseWarningPanel");
            WarningPanelDropped = false;
        }
    }

    public void ShowSelectCountryPanel(bool show)
    {
        // A trigger fires only when the requested state differs from the flag, so repeated show or
        // hide calls do nothing.
        if(show && !SelectCountryPanelVisible)
        {
            HUDAnimator.SetTrigger("ShowSelectCountryPanel");
            SelectCountryPanelVisible = true;
        }
        else if(!show && SelectCountryPanelVisible)
        {
            HUDAnimator.SetTrigger("HideSelectCountryPanel");
            SelectCountryPanelVisible = false;
        }
    }

    public void ToggleArmiesLow(bool low)
    {
        // A bool parameter rather than a trigger, so the animator can stay in its low state for as
        // long as the value is true.
        HUDAnimator.SetBool("ArmiesLow", low);
    }

    public void QuestionsActive(bool active)
    {
        if(active && !QuestionsRaised)
        {
            HUDAnimator.SetTrigger("QuestionStart");
            QuestionsRaised = true;
        }
        else if(!active && QuestionsRaised)
        {
            HUDAnimator.SetTrigger("QuestionEnd");
            QuestionsRaised = false;
        }
    }

    public void PlayUpgradeGainAnimation()
    {
        HUDAnimator.Play("UpgradeGain");
    }

    /// <summary>
    /// With the default forceClose of true the call can only close the panel. Passing false opens a
    /// closed panel and closes an open one.
    /// </summary>
    public void ToggleReferencePanel(bool forceClose = true)
    {
        if(!ReferencePanelOnscreen && !forceClose)
        {
            SidePanelAnimator.SetTrigger("SidePanelIn");
            ReferencePanelOnscreen = true;
        }
        else if(ReferencePanelOnscreen)
        {
            SidePanelAnimator.SetTrigger("SidePanelOut");
            ReferencePanelOnscreen = false;
        }
    }

    public void ScoreGain(bool alsoGainMulti)
    {
        // The multiplier flag chooses which of the two score states plays.
        if (alsoGainMulti)
        {
            HUDAnimator.Play("ScoreMultiGain");
        }
        else
        {
            HUDAnimator.Play("ScoreGain");
        }
    }

    public void ScoreMultiBreak()
    {
        HUDAnimator.Play("ScoreBreak");
    }
}
