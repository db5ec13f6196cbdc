/*
 * Identifies a screen by an MD5 hex digest of an image file. FillFromObj computes the digest from
 * a file path, and FillFromString takes a stored digest as it is. InvokeStep passes "./verify.png"
 * and the step to ScreenVerify, stamps the time and returns true whatever the outcome. Recording
 * goes through ScreenRecord when a path is supplied.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.Text;

namespace Cyvavio.Core.UI.Automation {
  public class ScreenStep : AutomationStep {
    
    private string _Text;
    private ScreenVerify _ScreenVerifier = null;

    public ScreenStep() {
      
    }

    /// <summary>
    /// Caches the shared ScreenVerify on first use.
    /// </summary>
    public ScreenVerify getVerifyObject() {
      if (_ScreenVerifier == null) {
        _ScreenVerifier = ScreenVerify.Instance;
      }
      return _ScreenVerifier;
    }
    
    public override Type ObjectType() {
      return typeof(string);
    }
    
    public override string StepString() {
      return "screen";
    }
    
    public override string ToResult() {
      return ToString();
    }
    
    public override string IdInfo() {
      return String.Format("{0}", _Text);
    }
    
    public override string Info() {
      return String.Format("{0}", _Text);
    }
    
    public override void FillFromString(string infoString) {
      _Text = infoString;
    }
    
    public override bool FillFromObj(object obj, string extraInfo) {
      // obj is treated as a file path. A missing file leaves _Text empty, but the call still
      // reports success.
      _Text = MD5Hash (obj as string);
      return true;
    }

    public override bool InvokeStep() {
      string path = "./verify.png";
      ScreenVerify.Instance.VerifyScreen (path, this);
      SystemTime = DateTime.Now.ToString("h:mm:ss tt");
      return true;
    }
    
    public override UnityEngine.Object[] GetObjects() {
      return UnityEngine.Object.FindObjectsOfType (ObjectType ());
    }
    
    public override string GetText(object obj) {
      return obj as string;
    }

    /// <summary>
    /// Hashes the UTF-8 bytes of the file's Base64 text rather than the raw bytes, so the result
    /// matches only digests computed the same way. The output is 32 lowercase hex characters, or ""
    /// when the file does not exist.
    /// </summary>
    public static string MD5Hash(string filePath) {
      string result = "";
      if (File.Exists(filePath)) {
        byte[] data = File.ReadAllBytes (filePath);
        string strData = Convert.ToBase64String (data);
        
        StringBuilder sb = new StringBuilder ();
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider ();
        byte[] ms = (new UTF8Encoding ()).GetBytes (strData);
        byte[] bytes = md5.ComputeHash (ms);
        
        for(int i = 0; i < bytes.Length; i++) {
          sb.Append (bytes[i].ToString ("x2"));
        }
        result = sb.ToString ();
      }
      return result;
    }
    
    public override bool SupportedObj(object obj) {
      return (obj.GetType () == typeof(string)) || obj.GetType().IsSubclassOf(typeof(string));
    }

    public override bool RecordClick(float timePassedSinceLast, AutomationFileIO fileRecord, UnityEngine.Object obj = null, string path = null) {
      bool invoked = false;
      if (path != null) {
        invoked = ScreenRecord.Instance.InvokeRecord (timePassedSinceLast, fileRecord, null, path);
      }
      return invoked;
    }
  }
  
}
