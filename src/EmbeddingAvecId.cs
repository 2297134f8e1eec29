using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EmbeddingAvecId
{
    public int ID = -1;
    public List<float> embedding = new List<float>();

    public EmbeddingAvecId()
    {
        ID = -1;
        embedding = new List<float>();
    }

    public EmbeddingAvecId(int inID, List<float> inListFloat)
    {
        ID = inID;
        embedding = FonctionGeneral.copieList(inListFloat);
    }

    //fonction qui permet de récup l'ID des N embeddings qui correspondent le plus à l'embedding en entrée
    public static List<int> recupListIdCorrespondanceDecroissante(List<float> inEmbeddingAcomparer, List<EmbeddingAvecId> inListEmbedding, int inLimitNbEmbeddings)
    {

        /*on compare une liste de valeur Float avec plusieurs listes de valeur Float
         */
        List<float> listeScores = new List<float>();
        // Returns IDs in descending cosine score, at most inLimitNbEmbeddings. A null query gives
        // an empty list.
        if (inEmbeddingAcomparer != null) {
            
            //pour chaque liste, on obtient un score, entre 0 et 1, qui indique la correspondance
            for (int i = 0; i < inListEmbedding.Count; i++)
            {
                // Scores keep the list's order, so listeScores[i] belongs to inListEmbedding[i].
                listeScores.Add(fonctionOAI.CompareEmbeddings(inEmbeddingAcomparer, inListEmbedding[i].embedding));
            }

            //on recrée une liste d'id des embeddings, mais cette fois dans l'ordre décroissant de correspondance
            List<int> listInt = new List<int>();



            // Picks the best remaining score on each pass. Scores 0.2, 0.9, 0.5 with limit 2 give
            // the second ID, then the third.
            while (listInt.Count < inLimitNbEmbeddings && listInt.Count < inListEmbedding.Count)
            {
                float scoreTemp = 0.0f;
                int idEmbeddingTemp = -1;
                for (int i = 0; i < listeScores.Count; i++)
                {
                    // Only scores strictly above 0 qualify, so zero, negative and failed
                    // comparisons are never returned. A repeated ID is taken once.
                    if (listeScores[i] > scoreTemp && !listInt.Contains(inListEmbedding[i].ID))
                    {
                        scoreTemp = listeScores[i];
                        idEmbeddingTemp = inListEmbedding[i].ID;
                    }
                }
                // Stops when no positive score remains, so the result can be shorter than the
                // limit.
                if (idEmbeddingTemp == -1)
                {
                    break;
                }
                listInt.Add(idEmbeddingTemp);
            }

            return listInt;
        }
        else
        {
            return new List<int>();
        }
    }
    public static List<int> listIdDonneeImageDejaDansPinecone = new List<int>();
}
