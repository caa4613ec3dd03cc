/*
 * Serializable room and base enumerations; RoomSize and BaseSize hold the same seven steps, XS
 * through Capital, at values 0 through 6.
 */
using UnityEngine;

[System.Serializable]
public enum RoomSize
{
    XS,
    S,
    M,
    L,
    XL,
    XXL,
    Capital
}

[System.Serializable]
public enum RoomType
{
    Hanger,
    WorkLab,
    TradeRoom,
    ResearchLibrary,
    CloneBay,
    DefenceArmoury,
    CommandBridge,
    WarpPortal
}

[System.Serializable]
public enum BaseType
{
    Standard
}

[System.Serializable]
public enum BaseSize
{
    XS,
    S,
    M,
    L,
    XL,
    XXL,
    Capital
}
