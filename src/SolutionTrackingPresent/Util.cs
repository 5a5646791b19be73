using System;
using System.Collections;

namespace SolutionTrackingPresent
{
	public class Util
	{
		/// <summary>
		/// The elements of the array that match, in their order. Each element is cast on its own,
		/// so an array of a base type (such as SolutionInfo[]) works.
		/// </summary>
		public static T[] FindAll<T>(Array array, Predicate<T> match)
		{
			ArrayList found = new ArrayList();
			foreach(object item in array)
			{
				if(match((T)item))
				{
					found.Add(item);
				}
			}
			return (T[])found.ToArray(typeof(T));
		}
	}
}
