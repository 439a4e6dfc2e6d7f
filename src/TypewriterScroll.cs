/*
 * Reveals TextToScroll on this label a few characters per frame, and restarts from blank whenever
 * TextToScroll changes. TypeText adds letters, then starts itself again next frame until
 * currentLetterIndex reaches the last character of message.
 */
using UnityEngine;
using TMPro;
using System;
using System.Collections;

public class TypewriterScroll : MonoBehaviour {

  public string TextToScroll;

  TextMeshProUGUI thisText;

  string message;
  float lettersToShow = 1; 
  float charsPerSecond = 60;
  int currentLetterIndex = -1;

  void Start () {
    message = TextToScroll;
    thisText = gameObject.GetComponent <TextMeshProUGUI>();
    thisText.text = string.Empty;
    // An empty message starts nothing, because AddLetters always shows at least one character.
    if(message.Length > 0) {
      StartCoroutine (TypeText());
    }
  }

  void Update() {
    if(TextToScroll != message) {
      StopAllCoroutines();
      message = TextToScroll;
      currentLetterIndex = -1;
      thisText.text = string.Empty;
      if(message.Length > 0) {
        StartCoroutine (TypeText());
      }
    }
  }

  /// <summary>
  /// Clearing message makes the next Update treat TextToScroll as changed, so a non-empty text
  /// types again from the start.
  /// </summary>
  public void ResetMessage() {
    message = String.Empty;
    currentLetterIndex = -1;
  }

  void OnDisable() {
    thisText.text = message;
    currentLetterIndex = -1;
  }

  IEnumerator TypeText () {
    AddLetters();
    yield return null;
    if(currentLetterIndex == message.Length-1) {
      currentLetterIndex = -1;
    } else {
      StartCoroutine (TypeText());
    }
  }

  void AddLetters () {
    // The loop test rounds deltaTime × 60 up, with at least one letter per frame: deltaTime 0.04
    // gives 2.4, so i runs from 0 to 2 and three letters are added.
    lettersToShow = Time.deltaTime * charsPerSecond;

    for(int i=0; i<lettersToShow; i++) {
      //add and exit if the whole string has been typed
      currentLetterIndex++;
      thisText.text += message.ToCharArray()[currentLetterIndex];
      if(currentLetterIndex == message.Length-1) {
        break;
      } 
    }
  }
}
