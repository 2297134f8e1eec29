/*
 * Cosine similarity of embedding vectors, used to rank embeddings by closeness. Results lie
 * between -1 and 1. Null, mismatched or zero-length vectors give 0, as an unrelated pair would.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;

public class fonctionOAI
{
    public static float CosineSimilarity(List<float> vec1, List<float> vec2)
    {
        // The lengths must match; otherwise an error is logged and 0 is returned.
        if (vec1 == null || vec2 == null || vec1.Count != vec2.Count)
        {
            Debug.LogError("Vectors are null or their lengths are not equal.");
            return 0;
        }

        float dotProduct = 0;
        float norm1 = 0;
        float norm2 = 0;

        for (int i = 0; i < vec1.Count; i++)
        {
            // For [1,0] and [1,1], the dot product is 1 and the norms are 1 and √2, so the result
            // is about 0.707.
            dotProduct += vec1[i] * vec2[i];
            norm1 += vec1[i] * vec1[i];
            norm2 += vec2[i] * vec2[i];
        }

        norm1 = Mathf.Sqrt(norm1);
        norm2 = Mathf.Sqrt(norm2);

        if (norm1 == 0 || norm2 == 0)
        {
            Debug.LogError("One or both vectors are zero vectors.");
            return 0;
        }

        return dotProduct / (norm1 * norm2);
    }

    public static float CompareEmbeddings(List<float> embedding1, List<float> embedding2)
    {
        // A null input returns 0 here without the error log that CosineSimilarity would write.
        if(embedding1 != null && embedding2 != null)
        {
            return CosineSimilarity(embedding1, embedding2);
        }
        else
        {
            return 0.0f;
        }
        
    }
}
