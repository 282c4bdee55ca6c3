/*
 * Item with no behaviour of its own; it uses the base registration and flags.
 */
using UnityEngine;

public class Obstacle : Item {
}
