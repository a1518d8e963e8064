/*
 * Declares an empty serializable class that carries no fields or behavior.
 */
using System;

namespace PeldaTo.Data
{
    [Serializable]
    public class SplineCompositionData
    {
    }
}
