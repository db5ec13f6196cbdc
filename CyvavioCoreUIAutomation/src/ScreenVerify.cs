/*
 * Takes screenshots for UI automation steps, optionally hiding one button while the frame is
 * grabbed, then either checks the image against a step or passes it to a recorder. VerifyScreen
 * chooses a capture coroutine: one calls the SetButtonVisible delegate, the other reads a button
 * name from a file in persistent data. Each capture coroutine waits, waits for end of frame,
 * captures, restores the button, and starts a follow-up coroutine. That coroutine waits again
 * before reading and deleting the image. The singleton is a component added to the Automation
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Cyvavio.Core.UI.Automation
{
    public class ScreenVerify : MonoBehaviour{
        private static ScreenVerify _Instance;
        /// <summary>
        /// Delay in seconds, used both before capturing and before reading the captured file.
        /// </summary>
        private const int _TIMEWAIT = 1;
        private Automation.SetVisibleDelegate _SetButtonVisible = null;
        public static string HIDDEN_BUTTON_NAME_FILE = "HiddenButtonName.txt";

        //Singleton
        public static ScreenVerify Instance
        {
            get
            {
                //Makes this instance a singleton where only one instance can exist
                if (_Instance == null)
                {
                    //Makes sure that there is a ScreenVerify, if there is not one creates one
                    _Instance = Automation.Instance.gameObject.AddComponent<ScreenVerify>();
                }
                return _Instance;
            }
        }

        public Automation.SetVisibleDelegate SetButtonVisible
        {
            set { _SetButtonVisible = value; }
            get { return _SetButtonVisible; }
        }

        /// <summary>
        /// Plain string equality. WaitForVerifyScreen passes the computed hash first and the step's
        /// Info() second, so the parameter names do not match what is passed.
        /// </summary>
        public bool CompareScreen(string screenShotPath, string hashScreen) {
            if (screenShotPath == hashScreen){
                return true;
            }
            return false;
        }

        public void VerifyScreen(string screenShotPath, ScreenStep step){
            if (_SetButtonVisible != null){
                StartCoroutine(WaitForCaptureScreenAndVerify(_TIMEWAIT, screenShotPath, step));
            }
            else{
                // The file is deleted once read, so a stored button name affects only one
                // verification.
                string path = Application.persistentDataPath+"/" +HIDDEN_BUTTON_NAME_FILE;
                string hiddenButtonName = "";
                if (System.IO.File.Exists(path)){
                    // Read the file
                    hiddenButtonName = System.IO.File.ReadAllText(path);
                    System.IO.File.Delete(path);
                }
                // An empty name means no button is looked up or hidden.
                StartCoroutine(WaitForCaptureScreenAndVerify(_TIMEWAIT, screenShotPath, step, hiddenButtonName));
            }
        }

        public IEnumerator WaitForCaptureScreenAndVerify(int delay, string screenShotPath, ScreenStep step){
            yield return new WaitForSeconds(delay);
            //Find the button
            if (_SetButtonVisible == null) {
                // If the delegate was cleared during the delay, nothing is captured and the step's
                // status is never set here.
                yield break;
            }
            // The delegate is called with false, and any Button it returns is re-activated after
            // the capture.
            Button btn = _SetButtonVisible.Invoke(false);
            // Waiting for end of frame lets the changed button state render before the screenshot
            // is taken.
            yield return new WaitForEndOfFrame();

            Application.CaptureScreenshot(screenShotPath);
            if (btn != null) btn.gameObject.SetActive(true);
            StartCoroutine(WaitForVerifyScreen(_TIMEWAIT, screenShotPath, step));
        }

        public IEnumerator WaitForCaptureScreenAndVerify(int delay, string screenShotPath, ScreenStep step, string hiddenButtonName)
        {
            yield return new WaitForSeconds(delay);
            if (hiddenButtonName.Equals(""))
            {
                yield return new WaitForEndOfFrame();
                Application.CaptureScreenshot(screenShotPath);
            }
            else
            {
                GameObject hiddenObject = GameObject.Find(hiddenButtonName);
                // Finds a Button on the named object or its children; if there is none, the
                // screenshot is taken without hiding anything.
                Button btn = hiddenObject != null ? hiddenObject.GetComponentInChildren<Button>() : null;
                if (btn)
                {
                    btn.gameObject.SetActive(false);
                    yield return new WaitForEndOfFrame();

                    Application.CaptureScreenshot(screenShotPath);
                    btn.gameObject.SetActive(true);
                }
                else
                {
                    yield return new WaitForEndOfFrame();
                    Application.CaptureScreenshot(screenShotPath);
                }
            }
            // Both branches reach this line, so verification always follows a capture.
            StartCoroutine(WaitForVerifyScreen(_TIMEWAIT, screenShotPath, step));
        }

        /// <summary>
        /// The delay gives CaptureScreenshot time to write the file before it is hashed.
        /// </summary>
        public IEnumerator WaitForVerifyScreen(int delay, string screenShotPath, ScreenStep step){
            //Wait for the delay so the file will be written
            yield return new WaitForSeconds(delay);

            /////////////////START HASH FUNCTION///////////////////////////////////////

            string hashScreen = ScreenStep.MD5Hash(screenShotPath);
            // For example, the step passes only if the MD5 hash string exactly matches the step's
            // Info() text, character for character.
            if (CompareScreen(hashScreen, step.Info() ))
            {
                step.setStatus(AutomationStep.StepStatus.Passed);
            }
            else
            {
                step.setStatus(AutomationStep.StepStatus.Failed);
            }

            //Delete the screen shot
            System.IO.File.Delete(screenShotPath);
        }

        public IEnumerator WaitForRecordScreen(int delay, string screenShotPath, AutomationRecorder _AutomationRecorder){
            yield return new WaitForSeconds(delay);
            // The file is read by the recorder before it is deleted.
            _AutomationRecorder.RecordScreen(screenShotPath);
            System.IO.File.Delete(screenShotPath);

            //Adding time on the end to give it time for any animation in the end
            yield return new WaitForSeconds(delay);
        }

        /// <summary>
        /// This method takes the delegate as an optional parameter and does not use the field; when
        /// it is null, the screen is captured unchanged.
        /// </summary>
        public IEnumerator WaitForCaptureScreenAndRecord(int delay, string screenShotPath, AutomationRecorder _AutomationRecorder, Automation.SetVisibleDelegate SetButtonVisible = null){
            yield return new WaitForSeconds(delay);
            //Find the button
            if (SetButtonVisible != null){
                Button btn = SetButtonVisible.Invoke(false);
                yield return new WaitForEndOfFrame();

                Application.CaptureScreenshot(screenShotPath);

                if (btn != null) btn.gameObject.SetActive(true);
            }
            else{
                yield return new WaitForEndOfFrame();
                Application.CaptureScreenshot(screenShotPath);
            }
            StartCoroutine(WaitForRecordScreen(_TIMEWAIT, screenShotPath, _AutomationRecorder));
        }
    }
}
