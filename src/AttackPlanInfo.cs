/*
 * Keeps an ordered set of attackers in which each actor appears at most once. An actor's position
 * in insertion order is its attack position index, and the index is -1 for an actor not in the
 * list. reset empties the list.
 */
using System;
using System.Collections.Generic;

public class AttackPlanInfo
{
    public List<GameActor> listAttackers = new List<GameActor>();

    public void reset()
    {
        listAttackers.Clear();
    }

    public void addAttacker(GameActor actor)
    {
        if (listAttackers.Contains(actor))
        {
            return;
        }
        listAttackers.Add(actor);
    }

    public int getAttackPositionIndex(GameActor actor)
    {
        return listAttackers.IndexOf(actor);
    }

    public int getNumAttackers()
    {
        return listAttackers.Count;
    }
}
