/*
 * Declares an empty class with no fields or members.
 */
using PELRINEX.Libs;
using Spine.Unity;
using UnityEngine;

public class EmptyRecord
{
}
