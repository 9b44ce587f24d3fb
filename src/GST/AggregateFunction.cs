/*
 * Defines the five aggregate operations a GST caller can request.
 */
using System.Linq.Expressions;

namespace BL.GST
{
    /// <summary>
    /// Each member's value is its position, counting from zero at sum.
    /// </summary>
    public enum AggregateFunction
    {
        sum, Avg, Count, Max, Min
    }

}
