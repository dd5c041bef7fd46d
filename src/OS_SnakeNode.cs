/*
 * Represents one node of a snake. It holds a back reference to its owning snake, switches its
 * Rigidbody and SphereCollider between a kinematic trigger and a physical body depending on
 * whether it is the head, and shows the sprite the snake picks. Contacts act only through the
 * head: a head touching another snake's node cuts that snake and adds the lost count to its own
 * life, and a Giant head breaks hinders.
 */
using UnityEngine;

public class OS_SnakeNode : ObjectManageItem
{
    Rigidbody _rb;
    Rigidbody rb
    {
        get
        {
            if (_rb == null)
            {
                _rb = transform.GetComponent<Rigidbody>();
            }
            return _rb;
        }
        set
        {
            _rb = value;
        }
    }

    SphereCollider _sc;
    SphereCollider sc
    {
        get
        {
            if (_sc == null)
            {
                _sc = transform.GetComponent<SphereCollider>();
            }
            return _sc;
        }
    }

    SpriteRenderer _nodeSr;
    SpriteRenderer nodeSr
    {
        get
        {
            if (_nodeSr == null)
            {
                _nodeSr = transform.Find("NodeSprite").GetComponent<SpriteRenderer>();
            }
            return _nodeSr;
        }
    }

    public OS_Snake snake;

    SnakeNodeState _nodeState;
    public SnakeNodeState nodeState
    {
        get
        {
            return _nodeState;
        }
        private set
        {
            // Init makes the node a kinematic trigger and Head makes it a dynamic solid; Body and
            // Tail change no physics settings.
            switch (value)
            {
                case SnakeNodeState.Init:
                    rb.isKinematic = true;
                    sc.isTrigger = true;
                    break;
                case SnakeNodeState.Head:
                    rb.isKinematic = false;
                    sc.isTrigger = false;
                    break;
                case SnakeNodeState.Body:
                    break;
                case SnakeNodeState.Tail:
                    break;
            }
            _nodeState = value;
        }
    }

    public void init(OS_Snake snake)
    {
        this.snake = snake;
        transform.localScale = Vector3.one;
        nodeState = SnakeNodeState.Init;
        setNodeActive(true);
    }

    public void doMovement(Vector3 force)
    {
        // Sets the velocity outright on each call, replacing what physics built up; snakeMovement
        // moves only the head this way and places the others by position.
        rb.velocity = force;
    }

    public void setState(SnakeNodeState state, Sprite sprite)
    {
        // Both checks skip writes when nothing changes, so the physics settings are not reapplied.
        if (!nodeState.Equals(state))
        {
            nodeState = state;
        }
        if (nodeSr.sprite != sprite)
        {
            nodeSr.sprite = sprite;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.CompareTag("SnakeNode"))
        {
            Vector3 normalVec = collision.contacts[0].normal;
            // Only contacts whose normal has a negative z larger in size than its x count: a
            // normal of (0.3, 0, -0.9) counts, one of (0.9, 0, -0.3) does not.
            if (normalVec.z < 0 && Mathf.Abs(normalVec.x) < Mathf.Abs(normalVec.z))
            {
                updateCollision(collision.collider);
            }
        }
        if (snake.snakeState.Equals(SnakeState.Giant) && collision.transform.CompareTag("Hinder"))
        {
            collision.transform.GetComponentInParent<OS_Hinder>().updateCollision();
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("SnakeNode"))
        {
            updateCollision(collider);
        }
    }

    void updateCollision(Collider collider)
    {
        // Only the head acts, and the owner check ignores contact with its own snake's nodes.
        if (nodeState.Equals(SnakeNodeState.Head))
        {
            OS_SnakeNode snNode = collider.GetComponent<OS_SnakeNode>();
            if (snake != snNode.snake)
            {
                var gainedLife = snNode.snake.collisionOfTheSnakeNode(snNode);
                // The other snake loses the nodes from the touched one to its tail, and this snake
                // gains that many lives.
                snake.addLife(gainedLife);
            }
        }
    }

    public void onEnterPortal()
    {
        // Hides the node as it passes through; switchTheLevel shows all nodes again.
        setNodeActive(false);
        snake.collisionOfThePortal();
    }

    public void setNodeActive(bool state)
    {
        nodeSr.gameObject.SetActive(state);
        // Disabling the collider also stops a hidden node from causing further hits.
        sc.enabled = state;
    }

    public override void recycle()
    {
        OS_SnakeNodePool.Manager.doObjectDie(this);
    }
}
