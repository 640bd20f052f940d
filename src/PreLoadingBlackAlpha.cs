/*
 * Empty subclass of IInputReceivable that adds no members of its own.
 */
using UnityEngine;

public class PreLoadingBlackAlpha : IInputReceivable
{
}
