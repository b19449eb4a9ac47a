/*
 * Static info, warning and error log calls; every body is empty, so messages are dropped.
 */
using UnityEngine;

public class Log {
	public Log() {
	}

    public static void i(object message) {
    }

    public static void i(object message, Color color)
    {
    }
    public static void e(object message) {
    }

    public static void w(object message) {
    }
	
}
