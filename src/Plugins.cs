/*
 * A plugin list that holds at most one entry per kind when filled through AddPlugin, which
 * replaces any existing plugin of the same kind.
 */
using System.Collections.Generic;
using UnityEngine;

public class Plugins : List<Plugin> {
				public Plugin GetPlugin(PluginKind pluginType) {
								foreach (Plugin p in this) {
												if (p.Kind == pluginType) {
																return p;
												}
								}
								return null;
				}
				public Plugin RemovePlugin(PluginKind kind) {
								Plugin removed = null;
								// Walks backward so RemoveAt does not shift entries not yet
								// visited.
								for (int i = Count - 1; i >= 0; i--) {
												if (this[i].Kind == kind) {
																removed = this[i];
																RemoveAt(i);
												}
								}
								return removed;
				}
				public void AddPlugin(Plugin plugin) {
								RemovePlugin(plugin.Kind);
								Add(plugin);
				}
}
