/*
 * Serializable value type holding one player's account, premium and donation stats, with each
 * private serialized field exposed through a pass-through property.
 */
using UnityEngine;

/// <summary>
/// Stores the stats related to player premium membership and donations.
/// </summary>
[System.Serializable]
public struct PlayerAccountAndPremiumStats
{
    [SerializeField]
    private string PlayerID;

    [SerializeField]
    private string PlayerUsername;
    
    [SerializeField]
    private bool Premium;

    [SerializeField]
    private bool Donor;

    [SerializeField]
    private float DonationTotalUSD;
    
    /// <summary>
    /// The expiration date is kept as plain text, and nothing here parses or checks it.
    /// </summary>
    [SerializeField]
    private string PremiumExpirationDate;

    [SerializeField]
    private float RhodiumVaultAmmount;
    
    /// <summary>
    /// No property validates its input, so any value, including null strings or negative amounts,
    /// is stored as given.
    /// </summary>
    public string playerID { get => PlayerID; set => PlayerID = value; }

    public string playerusername { get => PlayerUsername; set => PlayerUsername = value; }

    public bool premium { get => Premium; set => Premium = value; }

    public bool donor { get => Donor; set => Donor = value; }

    public float donationTotalUSD { get => DonationTotalUSD; set => DonationTotalUSD = value; }

    public string premiumExpirationDate { get => PremiumExpirationDate; set => PremiumExpirationDate = value; }

    public float rhodiumVaultAmmount { get => RhodiumVaultAmmount; set => RhodiumVaultAmmount = value; }
}
