/*
 * Declares an empty class holding no fields, properties or methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalConfig {
}
