/*
 * Defines the five aggregate operations a report caller can request.
 */
using System.Linq.Expressions;

namespace BL.Reports
{
    /// <summary>
    /// Each member's value is its position, counting from zero at sum.
    /// </summary>
    public enum AggregateFunction
    {
        sum, Avg, Count, Max, Min
    }


}
