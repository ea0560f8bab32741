/*
 * Runs two step-by-step tutorials from the "Tut" PlayerPrefs value: a garage walkthrough when a
 * Hungar_Camera exists, and a battle walkthrough when Spawner_Controller.instant is set and "Tut"
 * is 1. Each walkthrough is a coroutine that checks the public stage once per second. As stage
 * passes each threshold, the coroutine switches the tutorial canvas window and shows a localized
 * dialog line. Within this class, stage moves only through TutStage, NextStage and the coroutines'
 * own assignments. EndTutorial closes the canvas and records progress: 1 after the garage, 2 after
 * the battle, which also starts tank spawning.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Points at the instance whose Start ran most recently.
    /// </summary>
    public static Tutorial init;
    private Hungar_Camera myHungCam;
    private TutCanvas_Controller myTutCan;
    /// <summary>
    /// Switched off in the garage when "Tut" is already 1, instead of running the walkthrough.
    /// </summary>
    [SerializeField] GameObject tutCanvas;
    /// <summary>
    /// The garage coroutine takes this from myTutCan.dCon, and the battle coroutine takes it from a
    /// child of the tutorial canvas. Every dialog line goes through it.
    /// </summary>
    private Dialog_Controller myDialog;
    /// <summary>
    /// Progress counter the coroutines poll. The garage walkthrough waits at 0 until stage reaches
    /// 1, and the battle walkthrough resets it to 19.
    /// </summary>
    public int stage;

    void Start()
    {
        init = this;
        // The garage walkthrough waits for its stage; once it is done ("Tut" 1) its canvas stays
        // hidden in the garage and the battle one runs.
        if (Spawner_Controller.instant != null && PlayerPrefs.GetInt("Tut") == 1)
            StartGameTutorial();
        else if (FindObjectOfType<Hungar_Camera>() != null)
        {
            if (PlayerPrefs.GetInt("Tut") == 1)
                tutCanvas.SetActive(false);
            else
                LoadTutorialHungar();
        }
    }

    public void LoadTutorialHungar()
    {
        StartCoroutine(HungarTut());
    }

    IEnumerator HungarTut()
    {
        myTutCan = FindObjectOfType<TutCanvas_Controller>();
        myDialog = myTutCan.dCon;
        TutCanvas_Controller.init.HidePanels(false);
        string txtKey = "dialog_";
        Transform myRewards = FindObjectOfType<RewardSystem>().transform;

        // "Tut" 2 means both walkthroughs are finished, so the component and the whole tutorial
        // canvas are removed and the coroutine ends here.
        if (PlayerPrefs.GetInt("Tut") == 2)
        {
            Destroy(this);
            Destroy(FindObjectOfType<TutCanvas_Controller>().gameObject);
        }
        else
        {
            // Polls once a second until Hungar_Camera.init is set, then allows two more seconds
            // before the stage waits begin.
            while (!Hungar_Camera.init)
            {
                Debug.Log("Hungar0");
                yield return new WaitForSeconds(1);
            }
            yield return new WaitForSeconds(2);
            while (stage < 1)
            {

                //Hungar Waiter
                yield return new WaitForSeconds(1);
            }

            myDialog.ActivateHelper();
            yield return new WaitForSeconds(1);
            myTutCan.SwitchWindow(0);
            // The key follows the current stage, so stage 1 gives "dialog_1", and a stage set to 5
            // while waiting gives "dialog_5".
            myDialog.DialogAtivate(Localization.getLocalizedString(txtKey + stage.ToString()));
            while (stage < 2)
            {
                yield return new WaitForSeconds(1);
                //Bonus Waiter
            }
            TutCanvas_Controller.init.SwitchWindow(0);
            TutCanvas_Controller.init.ShowHidePanels(true, 2);
            myDialog.DialogAtivate(Localization.getLocalizedString(txtKey + stage.ToString()));
            // The waits compare with "<", so a stage that jumps past several thresholds clears
            // them one after another without pausing. For example, stage 7 here passes stage < 4
            // and stage < 6 at once, showing windows 1 and then 2, both with "dialog_7".
            while (stage < 4)
            {
                Debug.Log("Stage_" + stage.ToString() + "_Waiter");
                
                yield return new WaitForSeconds(1);
            }
            TutCanvas_Controller.init.SwitchWindow(1);
            TutCanvas_Controller.init.ShowHidePanels(true, 3);
            myDialog.DialogAtivate(Localization.getLocalizedString(txtKey + stage.ToString()));
            while (stage < 6)
            {
                Debug.Log("Stage_" + stage.ToString() + "_Waiter");
                yield return new WaitForSeconds(1);
            }
            TutCanvas_Controller.init.SwitchWindow(2);
            myDialog.DialogAtivate(Localization.getLocalizedString(txtKey + stage.ToString()));
            while (stage < 8)
            {
                Debug.Log("Stage_" + stage.ToString() + "_Waiter");
                yield return new WaitForSeconds(1);
            }
            TutCanvas_Controller.init.SwitchWindow(3);
            myDialog.DialogAtivate(Localization.getLocalizedString(txtKey + stage.ToString()));
            while (stage < 9)
            {
                Debug.Log("Stage_" + stage.ToString() + "_Waiter");
                yield return new WaitForSeconds(1);
            }
            myDialog.DialogAtivate(Localization.getLocalizedString(txtKey + stage.ToString()));
            while (stage < 10)
            {
                Debug.Log("Stage_" + stage.ToString() + "_Waiter");
                yield return new WaitForSeconds(1);
            }
            TutCanvas_Controller.init.SwitchWindow(4);
            myDialog.DialogAtivate(Localization.getLocalizedString(txtKey + stage.ToString()));
            while (stage < 11)
            {
                Debug.Log("Stage_" + stage.ToString() + "_Waiter");
                yield return new WaitForSeconds(1);
            }
            myDialog.DialogAtivate(Localization.getLocalizedString(txtKey + stage.ToString()));
            while (stage < 12)
            {
                Debug.Log("Stage_" + stage.ToString() + "_Waiter");
                yield return new WaitForSeconds(1);
            }
            TutCanvas_Controller.init.SwitchWindow(5);
            myDialog.DialogAtivate(Localization.getLocalizedString(txtKey + stage.ToString()));
            while (stage < 13)
            {
                Debug.Log("Stage_" + stage.ToString() + "_Waiter");
                yield return new WaitForSeconds(1);
            }
            myDialog.DialogAtivate(Localization.getLocalizedString(txtKey + stage.ToString()));
            while (stage < 14)
            {
                Debug.Log("Stage_" + stage.ToString() + "_Waiter");
                yield return new WaitForSeconds(1);
            }
            TutCanvas_Controller.init.SwitchWindow(6);
            TutCanvas_Controller.init.ShowHidePanels(true, 0);
            myDialog.DialogAtivate(Localization.getLocalizedString(txtKey + stage.ToString()));
            while (stage < 15)
            {
                Debug.Log("Stage_" + stage.ToString() + "_Waiter");
                yield return new WaitForSeconds(1);
            }
            TutCanvas_Controller.init.SwitchWindow(15);
            myDialog.DialogAtivate(Localization.getLocalizedString(txtKey + stage.ToString()));
            while (stage < 16)
            {
                Debug.Log("Stage_" + stage.ToString() + "_Waiter");
                yield return new WaitForSeconds(1);
            }
            // Last garage line: two seconds to read it, then the helper closes, and one second
            // later EndTutorial runs.
            myDialog.DialogAtivate(Localization.getLocalizedString(txtKey + stage.ToString()));
            yield return new WaitForSeconds(2);

            myDialog.DeactivateHelper();
            yield return new WaitForSeconds(1);
            // With no spawner in this scene, EndTutorial only stores "Tut" 1, so the next battle
            // Start runs GameTutor.
            EndTutorial();
        }
    }

    public void TutStage(int _n)
    {
        // Sets stage absolutely, so it can also move backward; a lower value keeps the current
        // wait looping.
        stage = _n;
    }

    public void NextStage()
    {
        // Advances one step; one call clears exactly one threshold.
        stage++;
    }

    public void EndTutorial()
    {
        // Stops whichever walkthrough coroutine is running on this component, so an early call
        // halts it at its current step before the canvas is cleared.
        StopAllCoroutines();
        TutCanvas_Controller.init.HidePanels(true);
        TutCanvas_Controller.init.helper.SetActive(false);
        TutCanvas_Controller.init.HideWindows();
        TutCanvas_Controller.init.nextStageBtn.gameObject.SetActive(false);
        Debug.Log("Skip Tutorial");
        // Spawner_Controller.instant tells the two scenes apart. Only the battle branch destroys
        // the canvas and this component.
        if (Spawner_Controller.instant != null)
        {
            Spawner_Controller.instant.StartSpawnTanks();
            PlayerPrefs.SetInt("Tut", 2);
			Core.SaveData();
            System.GC.Collect();
            Destroy(TutCanvas_Controller.init.gameObject);
            Destroy(this);
        }
        else
            PlayerPrefs.SetInt("Tut", 1);
    }

    public void StartGameTutorial()
    {
        Debug.Log("Game Tutorial Started");
        // Turns the helper on before GameTutor starts, which fetches the dialog again from the
        // canvas children.
        TutCanvas_Controller.init.helper.SetActive(true);
        TutCanvas_Controller.init.myDialog.ActivateHelper();
        StartCoroutine(GameTutor());
    }

    IEnumerator GameTutor()
    {
        bool button = false;
        SteeringWheel[] wheels = FindObjectsOfType<SteeringWheel>();
        SteeringWheel Left = null;
        SteeringWheel Right = null;
        // When wheels exist, the first two found are split by upDown: the one with upDown false
        // becomes Left and the other becomes Right.
        if (wheels.Length > 0)
        {
            button = false;
            if (wheels[0] != null)
            {
                if (wheels[0].upDown == false)
                {
                    Left = wheels[0];
                    Right = wheels[1];
                }

                else
                {
                    Left = wheels[1];
                    Right = wheels[0];
                }
            }
        }
        else
        {
            // Without SteeringWheel objects, the joystick path is taken, skipping the wheel
            // lessons.
            button = true;
        }


        myDialog = TutCanvas_Controller.init.gameObject.GetComponentInChildren<Dialog_Controller>();
        TutCanvas_Controller.init.HidePanels(false);

        myDialog.ActivateHelper();
        yield return new WaitForSeconds(1);
        myDialog.SwitchToRight();
        yield return new WaitForSeconds(1);
        TutCanvas_Controller.init.skipBtn.SetActive(true);
        // Stage is forced to 19 before the next-stage button appears, so the first step to 20 ends
        // the wait below.
        stage = 19;
        TutCanvas_Controller.init.nextStageBtn.SetActive(true);
        myDialog.DialogAtivate(Localization.getLocalizedString("game_dialog_1"));
        while (stage <= 19)
        {
            yield return new WaitForSeconds(1);
        }

        if (!button)
        {
            Debug.Log("Standart Controll");
            TutCanvas_Controller.init.SwitchWindow(7);
            myDialog.DialogAtivate(Localization.getLocalizedString("game_dialog_2"));
            Debug.Log(Left.GetClampedValue());
            // Waits while Left stays inside the ±0.02 dead band. For example, 0.01 keeps waiting
            // and 0.05 moves on.
            while (Left.GetClampedValue() <= 0.02f && Left.GetClampedValue() >= -0.02f)
            {
                yield return new WaitForSeconds(1);
            }
            myDialog.SwitchToLeft();
            yield return new WaitForSeconds(1);
            TutCanvas_Controller.init.SwitchWindow(8);
            myDialog.DialogAtivate(Localization.getLocalizedString("game_dialog_3"));
            while (Right.GetClampedValue() <= 0.02f && Right.GetClampedValue() >= -0.02f)
            {
                yield return new WaitForSeconds(1);
            }
            TutCanvas_Controller.init.SwitchWindow(9);
            myDialog.DialogAtivate(Localization.getLocalizedString("game_dialog_4"));
            // Uses "<=" rather than "<", so window 10 needs stage 21.
            while (stage <= 20)
            {
                yield return new WaitForSeconds(1);
            }
            TutCanvas_Controller.init.SwitchWindow(10);
            myDialog.DialogAtivate(Localization.getLocalizedString("game_dialog_5"));
        }
        else
        {
            Debug.Log("Joistick Controll");
            // Jumping to 22 clears the stage <= 21 wait immediately. The joystick path therefore
            // skips windows 7–10 and "game_dialog_2" to "game_dialog_5" and starts at window 11.
            stage = 22;
        }
        // On the wheel path this waits for stage 22 after "game_dialog_5".
        while (stage <= 21)
        {
            yield return new WaitForSeconds(1);
        }
        TutCanvas_Controller.init.SwitchWindow(11);
        myDialog.DialogAtivate(Localization.getLocalizedString("game_dialog_6"));
        while (stage <= 22)
        {
            yield return new WaitForSeconds(1);
        }
        TutCanvas_Controller.init.SwitchWindow(12);
        myDialog.DialogAtivate(Localization.getLocalizedString("game_dialog_7"));
        while (stage <= 23)
        {
            yield return new WaitForSeconds(1);
        }
        TutCanvas_Controller.init.SwitchWindow(13);
        myDialog.DialogAtivate(Localization.getLocalizedString("game_dialog_8"));
        while (stage <= 24)
        {
            yield return new WaitForSeconds(1);
        }
        TutCanvas_Controller.init.SwitchWindow(14);
        myDialog.DialogAtivate(Localization.getLocalizedString("game_dialog_9"));
        while (stage <= 25)
        {
            yield return new WaitForSeconds(1);
        }
        // Unlike the garage, the battle keys are fixed strings rather than built from stage.
        myDialog.DialogAtivate(Localization.getLocalizedString("game_dialog_10"));
        yield return new WaitForSeconds(2);
        myDialog.DeactivateHelper();
        yield return new WaitForSeconds(1);
        // In battle, EndTutorial starts tank spawning, stores "Tut" 2 and removes the tutorial
        // canvas and this component.
        EndTutorial();

    }
}
