/*
 * Keeps a static pool of WWWDataLoader objects, and callers borrow the first one that is not busy.
 * Loaders are never removed or returned, so IsBusy alone decides which ones are free.
 */
using UnityEngine;
using System.Collections.Generic;

public static class WWWDataLoaderManager
{
	private static int maxLoaders = 0;

	private static List<WWWDataLoader> dataLoaders = new List<WWWDataLoader>();

   	public static void Initialise(int loaderNum)
	{
		maxLoaders = loaderNum;
		dataLoaders.Clear();

		for (int i = 0; i < loaderNum; i++)
		{
			dataLoaders.Add(new WWWDataLoader());
		}
	}

	public static WWWDataLoader GetFreeLoader()
	{
		for (int i = 0; i < dataLoaders.Count; i++)
		{
			if (!dataLoaders[i].IsBusy)
			{
				return dataLoaders[i];
			}
		}

		// Returns null when every loader is busy, for example when all 12 created by
		// Initialise(12) are in use.
		return null;
	}

    public static bool IsLoading() 
    {
        for (int i = 0; i < dataLoaders.Count; i++)
        {
            if (dataLoaders[i].IsBusy)
            {
                return true;
            }
        }

        return false; //everything is done
    }
}
