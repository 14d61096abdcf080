 /*
  * Maps a pair of keys to a value by nesting an inner dictionary under each outer key.
  */
 using System.Collections.Generic;
  
 public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2,T3> >
     {
         public MultiKeyDictionary()
         {
         }

         /// <summary>
         /// Hides the base indexer, so reading a missing outer key adds an empty inner dictionary
         /// instead of throwing.
         /// </summary>
         new public Dictionary<T2, T3> this[T1 key]
         {
             get
             {
                 if(!this.ContainsKey(key))
                 {
                     this.Add (key, new Dictionary<T2, T3>());
                 }
                 Dictionary<T2, T3> value;
                 this.TryGetValue(key, out value);
                 return value;
             }   
         }

         /// <summary>
         /// Creates nothing, unlike the indexer.
         /// </summary>
         public bool ContainsKey(T1 key1, T2 key2)
         {
             Dictionary<T2, T3> value;
             this.TryGetValue(key1, out value);
             if(value == null) return false;
             return value.ContainsKey(key2);
         }

     }
