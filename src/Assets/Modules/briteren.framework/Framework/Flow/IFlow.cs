/*
 * Declares an empty interface with no members, usable only as a marker type.
 */
namespace briteren.framework.flow {
    public interface IFlow {
    }
}
