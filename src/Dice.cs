/*
 * Animates a die through a series of random tumbles, then eases it toward the face rotation stored
 * for the rolled number. It moves the camera toward the pawn before the animation starts. When the
 * animation ends, a human pawn in an active tutorial step hands off to the tutorial. Every other
 * pawn starts its own roll fields.
 */
using System;
using System.Collections;
using UnityEngine;

public class Dice : MonoBehaviour
{
   /// <summary>
   /// Indexed by number - 1, so rolls 1 to 6 read entries 0 to 5.
   /// </summary>
   public Vector3[] numberRot;
    Tutorial tutorial;

    void Start()
    {
        tutorial = GetComponent<Tutorial>();
    }
    public IEnumerator rollDiceAnim(Transform dice, int number, Pawn pawn)
    {
        transform.GetComponent<MyCamera>().MoveCamera(pawn.transform.position);
        Quaternion fromRotation = dice.localRotation;
        Quaternion toRotation = UnityEngine.Random.rotation;

        int diceAnimCount = 0;
        float diceAnimStep = 0;

        // Each segment lerps in 0.2 steps, one per physics frame. The first six segments head to
        // random rotations and the seventh heads to the numbered face. The loop stops once the
        // counter reaches 7, and each new segment starts from wherever the die currently is.
        while (diceAnimCount < 7)
        {
            dice.localRotation = Quaternion.Lerp(fromRotation, toRotation, diceAnimStep);
            diceAnimStep += 0.2f;
            if (diceAnimStep > 1)
            {
                diceAnimCount++;
                diceAnimStep = 0;
                fromRotation = dice.localRotation;
                if (diceAnimCount < 6)
                {
                    toRotation = UnityEngine.Random.rotation;
                }
                else
                {
                    toRotation = Quaternion.Euler(numberRot[number - 1]);
                }

            }
            yield return new WaitForFixedUpdate();
        }
        if (tutorial.IS_TUTORIAL_ACTIVE && !pawn.IsAI)
        {
            tutorial.SetPawn(pawn);
            tutorial.Tut1Step1();
        }
        else if (tutorial.IsTut1Step2Active && !pawn.IsAI)
        {
            tutorial.SetPawn(pawn);
            tutorial.Tut1Step2();
        }
        else
        {
            StartCoroutine(pawn.InitializeRollFields());
        }
    }

    void Update()
    {
    }

}
