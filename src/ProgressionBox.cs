using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Tells how far a long task has gone: each step (e.g. "Hierarchy") has named sub-steps, each
/// completed from 0 to 1, and every change is logged with the overall percentage.
/// </summary>
public class ProgressionBox
{
    readonly Dictionary<string, Dictionary<string, float>> steps = new();
    string currentStep;
    string currentSubStep;

    public void SetSubSteps(string step, List<string> subStepNames)
    {
        steps[step] = new Dictionary<string, float>();
        foreach (string subStepName in subStepNames)
            steps[step][subStepName] = 0f;

        Log(step + ": " + subStepNames.Count + " sub-steps");
    }

    public void SetCurrentProgressionStep(string step, string subStepName)
    {
        currentStep = step;
        currentSubStep = subStepName;
        Log(step + " - " + subStepName);
    }

    public void SetSubStepPercentageCompleted(string step, string subStepName, float percentage)
    {
        steps[step][subStepName] = percentage;
        Log(step + " - " + subStepName + " " + Math.Round(percentage * 100) + "%");
    }

    /// <summary>
    /// Completes the current sub-step, if one was set.
    /// </summary>
    public void SubStepCompleted()
    {
        if (currentStep != null)
            SetSubStepPercentageCompleted(currentStep, currentSubStep, 1f);
    }

    void Log(string text)
    {
        List<float> completions = steps.Values.SelectMany(subSteps => subSteps.Values).ToList();
        float overall = completions.Count > 0 ? completions.Average() : 0f;
        Debug.Log("Progression: " + text + " (overall " + Math.Round(overall * 100) + "%)");
    }
}
