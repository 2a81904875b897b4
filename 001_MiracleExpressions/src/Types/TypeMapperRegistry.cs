/*
 * Holds the one ITypeMapper shared by all TypeMapper calls, starting as a DefaultTypeMapper.
 * RegisterTypeMapper replaces it and returns true, or ignores null and returns false; the internal
 * setter assigns without that null check.
 */
namespace Miracle.Expressions.Types
{
    public static class TypeMapperRegistry
    {
        private static ITypeMapper currentTypeMapper = new DefaultTypeMapper();

        internal static ITypeMapper CurrentTypeMapper
        {
            get
            {
                return currentTypeMapper;
            }
            set
            {
                currentTypeMapper = value;
            }
        }

        /// <summary>
        /// Registers a type mapper with the expression engine
        /// </summary>
        /// <param name="typeMapper"></param>
        /// <returns></returns>
        public static bool RegisterTypeMapper(ITypeMapper typeMapper)
        {
            if (typeMapper != null)
            {
                currentTypeMapper = typeMapper;
                return true;
            }

            return false;
        }
    }
}
