/*
 * Serializable data holding a speaker name and the sentences that dialogue shows.
 */
using UnityEngine;

[System.Serializable]
public class Dialogue
{
    [SerializeField] public string name;

    [TextArea(3, 10)]
    [SerializeField] public string[] sentences;

    
}
