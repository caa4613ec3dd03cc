/*
 * Serializable resource kinds; Unity stores enum fields as their integer values.
 */
using UnityEngine;

[System.Serializable]
public enum ResourceType
{
    Metal,
    Chemical,
    Currency,
    Gas,
    Liquid
}
