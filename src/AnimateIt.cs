/*
 * Moves the object each physics step along the current positionAndSpeed entry, scaled by an
 * acceleration that ramps up per step. Entering a trigger tagged objectTriggerTag resets
 * acceleration to 0 and moves to the next entry. Motion begins one step after trigger is set. With
 * triggerAlways, each tagged hit halts motion until trigger restarts it.
 */
using UnityEngine;

public class AnimateIt : MonoBehaviour
{

  public Vector3[] positionAndSpeed;
  public Vector3[] rotationAndSpeed;
  public float maxAcceleration = 5;
  public float accelerationStep = 0.01f;
  public float accelerationDecrementStep = 0.5f;
  public bool accelerationDecrement = false;
  public bool trigger;
  public bool triggerAlways = false;
  public string objectTriggerTag = "TriggerObject";
  public bool loop;
  public bool emergencyPause;

  bool objectTrigger;
  bool isStarted;
  int positionIndex;
  int rotationIndex;
  float acceleration;
  int triggerObjectConvensionNumber;
  string currentTriggerObject;
  bool nameReset;

  void FixedUpdate ()
  {

    if (isStarted == true && emergencyPause == false)
    {
      if (positionAndSpeed.Length > 0 && positionIndex < positionAndSpeed.Length)
      {
        transform.Translate(positionAndSpeed[positionIndex] * acceleration * Time.deltaTime);
      }

      // Grows by accelerationStep per FixedUpdate up to about maxAcceleration; e.g. 0.01 per step
      // reaches 5 after 500 steps.
      if (acceleration < maxAcceleration)
        acceleration += accelerationStep;

    }
    // While trigger stays true, this restarts motion on the next step after a triggerAlways halt.
    if (trigger == true && isStarted == false)
      isStarted = true;


  }


  void OnTriggerEnter(Collider other)
  {

    if (other.tag == objectTriggerTag)
    {
      acceleration = 0;
      positionIndex += 1;
      if (triggerAlways == true)
        isStarted = false;
    }
    // The wrap check runs on any trigger entry, tagged or not.
    if (loop == true && positionIndex >= positionAndSpeed.Length)
      positionIndex = 0;

  }


}
