/*
 * Declares a two-value enum choosing between day and night.
 */
using UnityEngine;

public enum TimeOfDay {Day, Night}
