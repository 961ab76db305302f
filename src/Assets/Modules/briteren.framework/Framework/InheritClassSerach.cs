/*
 * Uses reflection over every assembly loaded in the current AppDomain to list concrete types that
 * derive from T. T itself and abstract subclasses are left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/**
 * @brief 継承クラス検索.
 */
public static class InheritClassSerach {
    static public List<Type> serach<T>() {
        return AppDomain.CurrentDomain.GetAssemblies()
            .SelectMany(assembly => assembly.GetTypes())
            .Where(type => type.IsSubclassOf(typeof(T)) && !type.IsAbstract)
            .ToList();
    }
}
