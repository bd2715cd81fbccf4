/*
 * Plain holder of a single enemy type.
 */
using UnityEngine;


public class EnemyData
{
    public Enemy.TYPE type;
}
