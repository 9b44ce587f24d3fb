/*
 * Defines the five aggregate operations a utility caller can request.
 */
using System.Linq.Expressions;

namespace BL.Utilities
{
    /// <summary>
    /// Each member's value is its position, counting from zero at sum.
    /// </summary>
    public enum AggregateFunction
    {
        sum, Avg, Count, Max, Min
    }
}
