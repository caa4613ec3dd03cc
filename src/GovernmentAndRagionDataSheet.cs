/*
 * Holds a region's authority name, tax rate and security rating as values set in the inspector,
 * read and written through properties. PSDataDisplayManager passes the tax and security values to
 * the side panel.
 */
using UnityEngine;
using MLAPI.Messaging;
using MLAPI.NetworkVariable;
using MLAPI.NetworkVariable.Collections;

public class GovernmentAndRagionDataSheet : MonoBehaviour
{
    [Header("Government data for the sovergienty and safety of this Planets region")]
    [SerializeField] string AuthoritiesName;
    /// <summary>
    /// The Range limits only apply in the inspector; the property setters store any value.
    /// </summary>
    [SerializeField][Range(0.00f, 1.00f)] float TaxRate;
    [Range(-2.00f, 1.00f)] [SerializeField] float SecurityRating;

    public string authoritiesName { get { return AuthoritiesName; } set { AuthoritiesName = value; } }
    public float taxRate { get { return TaxRate; } set { TaxRate = value; } }
    public float securityRating { get { return SecurityRating; } set { SecurityRating = value; } }
        
    
}
