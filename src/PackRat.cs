/*
 * Lets a rat collect several food items before fleeing. Each finished grab animation updates a
 * shared grab count. Below foodItemGrabbingCount, the rat is sent to the nearest remaining food,
 * and a short coroutine re-arms arrival detection. OnTriggerStay then starts the next grab on
 * contact. After the final grab, the rat runs away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PackRat : Rat {
    private int _foodTakenCount;
    private bool _runToSecondFood;

    public int foodItemGrabbingCount = 2;

    protected override void OnGrabAnimationCompleted() {
        if (_currentState == RatState.ReactOnRMP || _currentState == RatState.ReactOnMP3)
            return;

        // Cheese grabs increment this count as well, so they count toward foodItemGrabbingCount.
        _foodTakenCount++;

        // If rat was going to take cheese:
        if (Target != null && _ratReachedCheese && Target.tag == "Cheese") {
            Target.SetActive(false);
            _ratSpawner.RatGrabbedCheese();
        }

        // If rat was going to take food item (normal rat goes to):
        if (Target != null && _foodTakenCount >= foodItemGrabbingCount && Target.tag == "FoodItem") {
            Target.SetActive(false);
            _ratSpawner.RatGrabbedFood();
            RunAway();
        }

        // If rat was going to take food item (pack rat goes to 1st time):
        if (Target != null && _foodTakenCount < foodItemGrabbingCount && Target.tag == "FoodItem") {
            Target.SetActive(false);
            _ratSpawner.RatGrabbedFood();
            // Target is reassigned before the rat starts running, so RunToFood heads for the new
            // item.
            Target = _ratSpawner.GetNearestFoodItem(gameObject.transform, false);
            RunToFood();

            StartCoroutine(GoToNextFood(0.01f));
        }
    }

    /// <summary>
    /// The flags are reset only after the delay, so arrival checks stay off while the rat leaves
    /// the item it just took.
    /// </summary>
    private IEnumerator GoToNextFood(float delay) {
        yield return new WaitForSeconds(delay);

        _ratReachedFood = false;
        _runToSecondFood = true;
    }

    private void OnTriggerStay(Collider other) {
        // Until GoToNextFood sets _runToSecondFood, this handler ignores every contact, so it only
        // reacts after the first grab.
        if (_currentState == RatState.Grab || _currentState == RatState.ReactOnTap || _currentState == RatState.ReactOnRMP || _currentState == RatState.ReactOnMP3 || !_runToSecondFood)
            return;

        // If rat reached cheese:
        if (other.gameObject.tag == "Cheese" && other.gameObject == Target && !_ratReachedFood) {
            _ratReachedFood = true;
            _ratReachedCheese = true;
            GrabFood();
            // The return stops a cheese arrival from also being tested against the food branch.
            return;
        }

        // If rat reached food:
        if (other.gameObject.tag == "FoodItem" && other.gameObject == Target && !_ratReachedFood) {
            _ratReachedFood = true;
            GrabFood();
        }
    }

    public override void RunToFood() {
        base.RunToFood();
    }

    protected override void Turn() {
        base.Turn();
    }

    protected override void RunAway() {
        base.RunAway();
    }
}
